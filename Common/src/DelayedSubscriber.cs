/*
 * Debounces events: each OnEvent schedules action after IntervalMs, and only the last call in a
 * burst runs.
 */
using System;
using System.Threading.Tasks;

namespace Common
{
    public class DelayedSubscriber<T>
    {
        public int IntervalMs = 2000;
        readonly Action<T> action;
        object tag;

        public DelayedSubscriber(Action<T> action)
        {
            this.action = action;
        }

        public void OnEvent(T arg)
        {
            var tag = new object();
            // Each call gets a fresh token, so an older pending delay sees a different tag and
            // skips.
            this.tag = tag;

            Task
                .Delay(IntervalMs)
                .ContinueWith(a => { if (tag == this.tag) action(arg); });
        }
    }
}
