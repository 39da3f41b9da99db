/*
 * Spreads the same pull-and-handle loop over several tasks that share one enumerator. Start
 * launches threadsCount tasks and returns at once instead of running the loop itself. The
 * continuation that removes the last task raises Stopped or Completed once for the whole group.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.Import
{
    public abstract class EnumerationWorkerThreaded<T> : EnumerationWorker<T>
    {
        private readonly int _threadsCount;
        private List<Task> _tasks;

        protected EnumerationWorkerThreaded(IEnumerator<T> enumerator, int threadsCount)
            : base(enumerator)
        {
            _tasks = new List<Task>();
            _threadsCount = threadsCount;
        }

        public override void Start()
        {
            // The preview notice is sent before the stopping check, so the observer gets it even
            // when Start throws.
            if (WorkerObserver != null)
                WorkerObserver.OnPreviewStarted();
            if (IsStopping)
                throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

            // The list is filled under its lock, so a task that ends early waits until all are in.
            lock (_tasks)
            for (int i = 0; i < _threadsCount; i++)
            {
                // Each launch waits 100 ms first, so four threads take about 400 ms to start while
                // the list lock is held.
                Thread.Sleep(100);

                Task task = Task.Factory.StartNew(WorkerThread);
                _tasks.Add(task);
                task.ContinueWith(OnTaskCompleted);
            }

            // Tasks may already be handling items by the time Started is raised.
            OnStarted();
        }

        /// <summary>
        /// The loop does not report its own end; OnTaskCompleted does that for it.
        /// </summary>
        public void WorkerThread()
        {
            while (!StopRequested)
            {
                T item;
                lock (Enumerator)
                {
                    if (!Enumerator.MoveNext())
                        break;

                    item = Enumerator.Current;
                }
                Handle(item);
                OnItemHandled(item);
            }
        }

        public void OnTaskCompleted(Task task)
        {
            // The list holds the worker tasks themselves, the ones each continuation is given.
            lock (_tasks)
            {
                _tasks.Remove(task);
                // With three tasks, the first two continuations return here and only the third
                // goes on. If threadsCount is 0, no task starts and no end event is raised.
                if (_tasks.Count != 0)
                    return;
            }

            if (StopRequested)
            {
                StopRequested = false;
                OnStopped();
                IsStopping = false;
            }
            else
            {
                OnCompleted();
            }
        }
    }
}
