/*
 * Holds one vertical and one horizontal alignment as event data; both are set only by the
 * constructor and have no setters, so a handler cannot change them.
 */
using System;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// The alignment chosen in an AlignmentDialogViewModel.
    /// </summary>
    public class AlignmentDialogChangedEventArgs : EventArgs
    {
        public AlignmentDialogChangedEventArgs(VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment)
        {
            VerticalAlignment = verticalAlignment;
            HorizontalAlignment = horizontalAlignment;
        }

        public VerticalAlignment VerticalAlignment { get; }

        public HorizontalAlignment HorizontalAlignment { get; }
    }
}
