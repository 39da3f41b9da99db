using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZenreVex.Replayer;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// A list of hands, one HandView each; its DataContext is the HandViewsLazyCollection, which
    /// reads more hands when the list is scrolled to its end and takes new hands in as they come.
    /// </summary>
    public class HandListView : ListBox
    {
        /// <summary>
        /// An empty list.
        /// </summary>
        public HandListView() : this(new HandViewsLazyCollection(new List<HandIdViewProps>()))
        {
        }

        private HandListView(HandViewsLazyCollection hands)
        {
            DataContext = hands;
            ItemsSource = hands;
            Background = Brushes.Transparent;
            Foreground = Brushes.White;
            BorderThickness = new Thickness(0);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
            // A double click replays the hand, with the list's hands to step through.
            MouseDoubleClick += (s, e) =>
            {
                if (SelectedItem is HandViewProps hand)
                    ReplayerService.ShowReplayer(ReplayerViewProps.Create(hand).Build());
            };
        }

        public static HandListView Create(List<HandIdViewProps> hands)
        {
            return new HandListView(new HandViewsLazyCollection(hands));
        }

        /// <summary>
        /// The list is at most half the working area high and scrolls the rest.
        /// </summary>
        public HandListView RestrictHeight()
        {
            MaxHeight = SystemParameters.WorkArea.Height / 2;
            return this;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((ListBoxItem)element).Content = new HandView((HandViewProps)item);
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var hands = (HandViewsLazyCollection)DataContext;
            if (hands.HasHandsToLoad && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight - 1)
                hands.LoadNextPage();
        }
    }
}
