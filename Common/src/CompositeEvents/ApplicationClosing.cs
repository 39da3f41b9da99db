using Microsoft.Practices.Prism.Events;

namespace Common.CompositeEvents
{
    /// <summary>
    /// Published once when the program is about to close, for the last work before exit.
    /// </summary>
    public class ApplicationClosing : CompositePresentationEvent<object>
    {
    }
}
