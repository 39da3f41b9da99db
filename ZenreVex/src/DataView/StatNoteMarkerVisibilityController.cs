/*
 * Shows a small marker in a stat view's parent Grid when the player has notes for that stat's
 * filter. The controller is attached to a view through a WPF attached property. On the view's
 * first Loaded event it adds the marker if the filter id is already known to have notes. When
 * notes are saved for the same filter and player, it creates the marker if needed and switches its
 * visibility.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace ZenreVex.DataView
{
    public partial class StatNoteMarkerVisibilityController
    {
        public static readonly DependencyProperty StatNoteMarkerVisibilityControllerProperty = DependencyProperty.RegisterAttached(
            "StatNoteMarkerVisibilityController", typeof(StatNoteMarkerVisibilityController), typeof(StatNoteMarkerVisibilityController),
            new PropertyMetadata(null));

        readonly FrameworkElement view;
        readonly int filterId;
        readonly int top;
        readonly int right;
        readonly int bottom;
        readonly int left;
        readonly NicknameRoom player;
        readonly StatisticsViewData data;
        /// <summary>
        /// Becomes true once CreateNoteMarker has added the marker, so later saves reuse it instead
        /// of adding a second rectangle.
        /// </summary>
        bool subscribeToNotesSaved = false;
        Rectangle noteMarker = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatNoteMarkerVisibilityController GetStatNoteMarkerVisibilityController(DependencyObject obj) => (StatNoteMarkerVisibilityController)obj.GetValue(StatNoteMarkerVisibilityControllerProperty);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetStatNoteMarkerVisibilityController(DependencyObject obj, StatNoteMarkerVisibilityController value) => obj.SetValue(StatNoteMarkerVisibilityControllerProperty, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnNotesSaved(NotesSavedEventArgs a)
        {
            if (a.FilterId != filterId)
                return;

            if (!Equals(a.Player, player))
                return;

            if (!subscribeToNotesSaved)
                noteMarker = CreateNoteMarker();

            // Visible if any of the saved notes has this controller's filter id, and collapsed
            // otherwise, for example after the last such note is removed.
            noteMarker.Visibility = a.PlayerNotes.Notes.Any(IsFilterNote) ? Visibility.Visible : Visibility.Collapsed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnViewLoaded(object a, RoutedEventArgs b)
        {
            // Unsubscribes first so the marker check runs only on the first load.
            view.Loaded -= OnViewLoaded;

            // Null data or a null id set counts as no notes.
            if (data?.FilterIdsWithNotes?.Contains(filterId) ?? false)
                noteMarker = CreateNoteMarker();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Rectangle CreateNoteMarker()
        {
            Rectangle rect = new Rectangle()
            {
                Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
                Width = 5,
                Height = 5,
                IsHitTestVisible = false,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Right
            };

            view.FindParent<Grid>().AddChild(rect, top, right, bottom, left, 1);
            subscribeToNotesSaved = true;
            return rect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IsFilterNote(Note a)
        {
            return a.FilterId == filterId;
        }
    }
}
