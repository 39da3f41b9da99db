/*
 * Declares Prism publish/subscribe event types for multi-entity changes, each one identified by
 * its class and carrying a typed payload.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Only this event constrains T to MultiEntity.
    /// </summary>
    public class MultiEntitySaved<T> : CompositePresentationEvent<T> where T : MultiEntity
    {
    }

    /// <summary>
    /// The payload is a MultiEntityClonedEventArgs&lt;T&gt; wrapper, not T itself.
    /// </summary>
    public class MultiEntityCloned<T> : CompositePresentationEvent<MultiEntityClonedEventArgs<T>>
    {
    }

    public class MultiEntityCreated<T> : CompositePresentationEvent<T>
    {
    }

    public class MultiEntityDeleted<T> : CompositePresentationEvent<T>
    {
    }

    public class SelectedItemChangedInItemsPool<T> : CompositePresentationEvent<T>
    {
    }
}
