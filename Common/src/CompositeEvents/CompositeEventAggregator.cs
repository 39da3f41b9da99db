using System;
using System.Collections.Generic;

namespace Common.CompositeEvents
{
    /// <summary>
    /// Hands out one shared instance of each event type, so a publisher and its subscribers meet
    /// on the same event object.
    /// </summary>
    public class CompositeEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : class, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out object ev))
                {
                    ev = new TEvent();
                    _events.Add(typeof(TEvent), ev);
                }

                return (TEvent)ev;
            }
        }
    }
}
