using Microsoft.Practices.Prism.Events;

namespace Common.CompositeEvents
{
    /// <summary>
    /// Published with the settings singleton of type T after it has been saved with new values.
    /// </summary>
    public class SingletonChanged<T> : CompositePresentationEvent<T>
    {
    }
}
