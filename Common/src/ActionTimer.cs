/*
 * Wraps a System.Timers.Timer so that every Elapsed tick runs a stored delegate. Launch starts the
 * timer and returns it for chaining, and subclasses can override Action.
 */
using System.Timers;

namespace Common
{
    public class ActionTimer : Timer
    {
        readonly System.Action action;

        public ActionTimer(double intervalMs, System.Action action) : base(intervalMs)
        {
            this.action = action;
            Elapsed += Timer_Elapsed;
        }

        public ActionTimer Launch()
        {
            Start();
            return this;
        }
        public virtual void Action()
        {
            // A null delegate makes each tick do nothing.
            if (action != null) action();
        }
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Action();
        }
    }
}
