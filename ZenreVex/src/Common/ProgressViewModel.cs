/*
 * Turns a ProgressObserver into bindable values and tells the view when to read them again. A
 * refresh comes from the observer's OperationChanged event and from a timer that keeps running
 * only while the observer works.
 */
using System;
using System.Threading;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Shows a ProgressObserver: reads it four times a second while it works and once more when
    /// it starts or ends.
    /// </summary>
    public class ProgressViewModel : ObservableObject, IDisposable
    {
        private readonly ProgressObserver _observer;
        private readonly Timer _timer;

        public ProgressViewModel(ProgressObserver observer)
        {
            _observer = observer;
            _observer.OperationChanged += Refresh;
            // Fires at once, then every 250 ms on a thread-pool thread, until the first refresh
            // reschedules it.
            _timer = new Timer(_ => Refresh(), null, TimeSpan.Zero, TimeSpan.FromMilliseconds(250));
        }

        public bool IsWorking => _observer.IsWorking;

        public bool IsIndeterminate => _observer.PerformingProgresslessOperation;

        /// <summary>
        /// In percent.
        /// </summary>
        public double Progress => Math.Round(_observer.Progress * 100, 1);

        public string Description => _observer.CurrentOperationDescription;

        public string Details => _observer.ProgressDetails;

        /// <summary>
        /// Whole seconds only, e.g. 12.7 s shows as 12 s.
        /// </summary>
        public TimeSpan ElapsedTime => TimeSpan.FromSeconds(Math.Floor(_observer.ElapsedTime.TotalSeconds));

        private void Refresh()
        {
            // While working, the next tick comes in 250 ms; otherwise the timer stops until
            // OperationChanged calls Refresh again. The ?. covers a refresh that runs before the
            // constructor assigns _timer.
            _timer?.Change(_observer.IsWorking ? TimeSpan.FromMilliseconds(250) : Timeout.InfiniteTimeSpan, TimeSpan.FromMilliseconds(250));
            RaisePropertyChanged(nameof(IsWorking));
            RaisePropertyChanged(nameof(IsIndeterminate));
            RaisePropertyChanged(nameof(Progress));
            RaisePropertyChanged(nameof(Description));
            RaisePropertyChanged(nameof(Details));
            RaisePropertyChanged(nameof(ElapsedTime));
        }

        public void Dispose()
        {
            _timer.Dispose();
            _observer.OperationChanged -= Refresh;
        }
    }
}
