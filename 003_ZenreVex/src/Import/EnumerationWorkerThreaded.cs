using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.Import
{
    /// <summary>
    /// Runs the enumeration loop on _threadsCount tasks that share one enumerator; completion or
    /// stop fires once, after the last task ends.
    /// </summary>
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
            if (WorkerObserver != null)
                WorkerObserver.OnPreviewStarted();
            if (IsStopping)
                throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

            for (int i = 0; i < _threadsCount; i++)
            {
                // Each task launch waits 100 ms, so starting N threads takes about N × 100 ms.
                Thread.Sleep(100);

                _tasks.Add(Task.Factory.StartNew(WorkerThread)
                    .ContinueWith(OnTaskCompleted));
            }

            // OnStarted fires after all tasks are queued, so fast tasks may already have handled
            // items.
            OnStarted();
        }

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
            // _tasks is not locked, so continuations finishing together may race on Remove and
            // Count.
            _tasks.Remove(task);
            if (_tasks.Count != 0)
                return;

            // Only the task that empties the list reports, so observers get a single final event.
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
