using System;
using System.Diagnostics;

namespace ZenreVex.Common
{
    /// <summary>
    /// The progress of a long operation as a progress view shows it: what is being done, how far
    /// it got (0 to 1, or no measure while PerformingProgresslessOperation) and for how long.
    /// The operation's thread writes it, the view reads it.
    /// </summary>
    public abstract class ProgressObserver
    {
        private readonly Stopwatch _clock = new Stopwatch();

        /// <summary>
        /// Raised when the operation starts, ends or changes its description.
        /// </summary>
        public event Action OperationChanged = delegate { };

        public bool IsWorking { get; private set; }

        public bool PerformingProgresslessOperation { get; set; }

        public string CurrentOperationDescription { get; set; }

        public TimeSpan ElapsedTime => _clock.Elapsed;

        /// <summary>
        /// The share done, from 0 to 1.
        /// </summary>
        public abstract double Progress { get; }

        /// <summary>
        /// What is done so far, in words.
        /// </summary>
        public abstract string ProgressDetails { get; }

        public virtual void OnPreviewStarted()
        {
            IsWorking = true;
            OperationChanged();
        }

        /// <summary>
        /// Starts the clock; a second start goes on from where the first left.
        /// </summary>
        public virtual void OnStarted()
        {
            IsWorking = true;
            _clock.Start();
            OperationChanged();
        }

        public virtual void OnStopped()
        {
            Finish();
        }

        public virtual void OnCompleted()
        {
            Finish();
        }

        public void OnOperationChanged()
        {
            OperationChanged();
        }

        private void Finish()
        {
            _clock.Stop();
            IsWorking = false;
            OperationChanged();
        }
    }
}
