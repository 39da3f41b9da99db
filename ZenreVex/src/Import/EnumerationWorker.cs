/*
 * Runs items through the abstract Handle on the calling thread. It pulls each item from the
 * enumerator until the enumerator is exhausted or a stop is requested, then reports either Stopped
 * or Completed.
 */
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public abstract class EnumerationWorker<T> : Worker
    {
        private IEnumerationWorkerObserver<T> _enumerationWorkerObserver;

        public abstract void Handle(T item);

        public IEnumerationWorkerObserver<T> EnumerationWorkerObserver
        {
            get { return _enumerationWorkerObserver; }
            set
            {
                // Both fields are set, so per-item notices and lifecycle notices reach the same
                // observer.
                _enumerationWorkerObserver = value;
                WorkerObserver = value;
            }
        }

        public IEnumerator<T> Enumerator { get; set; }

        public EnumerationWorker(IEnumerator<T> enumerator)
        {
            Enumerator = enumerator;
        }

        public override void Start()
        {
            lock (LockObject)
            {
                // Unlike the base Start, a worker that is still stopping returns here without
                // throwing.
                if (IsStopping)
                    return;
                if (EnumerationWorkerObserver != null)
                    EnumerationWorkerObserver.OnPreviewStarted();

                base.Start();
            }

            while (!StopRequested)
            {
                T item;
                // Locking the enumerator keeps MoveNext and Current together when other threads
                // share it, while Handle runs outside the lock.
                lock (Enumerator)
                {
                    if (!Enumerator.MoveNext())
                        break;

                    item = Enumerator.Current;
                }
                Handle(item);
                OnItemHandled(item);
            }
            if (StopRequested)
            {
                // The stop request is cleared before OnStopped and IsStopping only after it, so a
                // Start made during OnStopped is still refused.
                StopRequested = false;
                OnStopped();
                IsStopping = false;
            }
            else
            {
                OnCompleted();
            }
        }

        protected void OnItemHandled(T item)
        {
            if (EnumerationWorkerObserver != null)
                EnumerationWorkerObserver.OnItemHandled(item);
        }
    }
}
