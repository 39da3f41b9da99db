// Stand-in for Microsoft Prism 4 (Microsoft.Practices.Prism), which no package registry serves:
// only the members that this program calls, written from its calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Prism
{
    public static class CollectionExtensions
    {
        public static ICollection<T> AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
            return collection;
        }
    }
}

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>An event that its subscribers receive when it is published.</summary>
    public class CompositePresentationEvent<TPayload>
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (subscribers)
                subscribers.Add(action);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (subscribers)
                subscribers.Remove(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
                current = subscribers.ToArray();
            foreach (var action in current)
                action(payload);
        }
    }
}
