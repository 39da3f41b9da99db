/*
 * Timer-driven action that samples how many thread-pool worker and I/O completion threads are free
 * and publishes both counts as watched integers on the main logging session.
 */
using Common;
using Gurock.SmartInspect;
using System.Threading;

namespace ZenreVex.Common
{
    public class ThreadPoolLogger : ActionTimer
    {
        public ThreadPoolLogger() : base(10000, null) { }

        public override void Action()
        {
            // Each count is how many more threads that pool can start before reaching its maximum.
            ThreadPool.GetAvailableThreads(out int workerThreads, out int asyncThreads);

            ((Session)LogSessions.Main).WatchInt("Available threads: workerThreads", workerThreads);
            ((Session)LogSessions.Main).WatchInt("Available threads: asyncThreads", asyncThreads);
        }
    }
}
