/*
 * Base lifecycle for workers. Start and Stop set the stop flags under LockObject and notify an
 * optional observer. The On methods raise the Started, Stopped and Completed events, then forward
 * them to the observer. Stop only requests an end; subclasses poll StopRequested and call
 * OnStopped themselves. LockObject is not assigned in this code, so it must hold an object before
 * Start or Stop locks on it.
 */
using System;

namespace ZenreVex.Import
{
    public abstract partial class Worker
    {
        public IWorkerObserver WorkerObserver;
        protected bool StopRequested { get; set; }

        public bool IsStopping;

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<Worker> Started = delegate { };

        public event Action<Worker> Stopped = delegate { };

        public event Action<Worker> Completed = delegate { };

        protected object LockObject;

        public virtual void Start()
        {
            lock (LockObject)
            {
                if (WorkerObserver != null)
                    WorkerObserver.OnPreviewStarted();

                if (IsStopping)
                    throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");
                // This clears a leftover stop request so it cannot end the new run at once.
                StopRequested = false;

                OnStarted();
            }
        }

        public virtual void Stop()
        {
            lock (LockObject)
            {
                if (WorkerObserver != null)
                {
                    WorkerObserver.OnPreviewStopped();
                }
                // IsStopping stays true until a subclass clears it after OnStopped, and Start is
                // refused until then.
                IsStopping = true;
                StopRequested = true;
            }
        }

        protected virtual void OnStarted()
        {
            Started(this);
            if (WorkerObserver != null)
                WorkerObserver.OnStarted();
        }

        protected virtual void OnCompleted()
        {
            Completed(this);

            if (WorkerObserver == null) return;
            WorkerObserver.OnCompleted();
        }

        protected virtual void OnStopped()
        {
            Stopped(this);
            if (WorkerObserver != null)
            {
                WorkerObserver.OnStopped();
            }
        }
    }
}
