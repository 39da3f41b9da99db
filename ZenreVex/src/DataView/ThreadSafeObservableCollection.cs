/*
 * Observable collection that raises CollectionChanged one subscriber at a time. Any handler that
 * belongs to a dispatcher object on another thread is queued onto that object's dispatcher instead
 * of being called directly.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    public partial class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var eventHandler = CollectionChanged;
            var delegates = eventHandler?.GetInvocationList();

            if (delegates != null)
                foreach (var @delegate in delegates)
                {
                    var handler = (NotifyCollectionChangedEventHandler)@delegate;
                    // Only handlers whose target is a dispatcher object are checked; every other
                    // handler runs on the calling thread with the original event arguments.
                    if (handler.Target is DispatcherObject dispatcherObject)
                    {
                        var dispatcher = dispatcherObject.Dispatcher;
                        if (dispatcher != null && !dispatcher.CheckAccess())
                        {
                            // The queued call receives a Reset rather than e, so a listener on
                            // another thread is told that the whole collection changed.
                            dispatcher.BeginInvoke((Action)(() =>
                                    handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))),
                                DispatcherPriority.Normal);
                            continue;
                        }
                    }

                    handler(this, e);
                }
        }
    }
}
