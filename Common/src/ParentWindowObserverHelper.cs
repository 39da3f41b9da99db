/*
 * Lets a view attach closing and loaded observers to a FrameworkElement; setting either one hooks
 * the element's next Loaded event, which finds the parent window, subscribes the closing observer
 * to that window's Closing event and calls the loaded observer once.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Common
{
    public class ParentWindowObserverHelper
    {
        /// <summary>
        /// Both attached properties accept only FrameworkElement targets, because the shared change
        /// callback casts to that type.
        /// </summary>
        public static readonly DependencyProperty ClosingObserverProperty =
            DependencyProperty.RegisterAttached("ClosingObserver", typeof(IParentWindowClosingObserver), typeof(ParentWindowObserverHelper), new PropertyMetadata(null, OnObserverChanged));

        public static readonly DependencyProperty LoadedObserverProperty =
            DependencyProperty.RegisterAttached("LoadedObserver", typeof(IParentWindowLoadedObserver), typeof(ParentWindowObserverHelper), new PropertyMetadata(null, OnObserverChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IParentWindowClosingObserver GetClosingObserver(DependencyObject obj)
        {
            return (IParentWindowClosingObserver)obj.GetValue(ClosingObserverProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetClosingObserver(DependencyObject obj, IParentWindowClosingObserver value)
        {
            obj.SetValue(ClosingObserverProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IParentWindowLoadedObserver GetLoadedObserver(DependencyObject obj)
        {
            return (IParentWindowLoadedObserver)obj.GetValue(LoadedObserverProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLoadedObserver(DependencyObject obj, IParentWindowLoadedObserver value)
        {
            obj.SetValue(LoadedObserverProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;
            if (e.NewValue == null)
                return;

            // Removing before adding keeps one handler when both observers are set or one is set
            // again; a null new value leaves any existing subscription in place.
            element.Loaded -= OnElementLoaded;
            element.Loaded += OnElementLoaded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            if (element == null)
                return;

            // Unsubscribing makes this work run once per attachment, so later Loaded events do not
            // add more Closing handlers.
            element.Loaded -= OnElementLoaded;

            if (GetClosingObserver(element) != null)
            {
                // The Closing handler reads the observer again when the window closes, so a
                // changed or cleared value takes effect; if no window is found, closing is never
                // reported.
                Window window = UIElementExtensions.FindParentWindow(element);
                if (window != null)
                    window.Closing += (s, args) => GetClosingObserver(element)?.OnParentWindowClosing();
            }

            var loadedObserver = GetLoadedObserver(element);
            if (loadedObserver != null)
                loadedObserver.OnParentWindowLoaded();
        }
    }
}
