/*
 * Keeps a three-by-three grid of cell flags that stand for one vertical and one horizontal
 * alignment, and reports picks through two events. Align pushes an alignment into the grid by
 * clearing every flag and then setting the one matching cell. ColorsChanged, whose signature fits
 * a property-changed handler, takes a notification for a cell and raises PreviewAlignmentChanged.
 * It then copies the grid's alignment into VerticalAlignment and HorizontalAlignment and raises
 * AlignmentChanged. Both events build their arguments from the flags, and each event has its own
 * flag that blocks nested raising while its handlers run.
 */
using System;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public partial class AlignmentDialogViewModel : ObservableObject
    {
        public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> AlignmentChanged;
        public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> PreviewAlignmentChanged;
        
        #region Field

        /// <summary>
        /// One flag per grid cell, named row then column; the Determine methods read them to
        /// rebuild the alignment pair.
        /// </summary>
        private bool m_isTopLeft;
        private bool m_isTopCenter;
        private bool m_isTopRight;
        private bool m_isCenterLeft;
        private bool m_isCenterCenter;
        private bool m_isCenterRight;
        private bool m_isBottomLeft;
        private bool m_isBottomCenter;
        private bool m_isBottomRight;

        /// <summary>
        /// Backing stores for VerticalAlignment and HorizontalAlignment, which change only through
        /// those setters and raise no notification.
        /// </summary>
        private VerticalAlignment m_verticalAlignment;
        private HorizontalAlignment m_horizontalAlignment;

        /// <summary>
        /// Set to true only for the span of SetAlignment, while that method rewrites the grid.
        /// </summary>
        private bool m_itSelfNotChanging;
        /// <summary>
        /// Reentrancy guard for RiseChanged, true while AlignmentChanged handlers run.
        /// </summary>
        private bool m_freezeChanges;
        
        #endregion

        #region Proeprties

        public bool IsTopLeft
        {
            get => m_isTopLeft;
            // Raises PropertyChanged on every assignment, even when the value is unchanged, and
            // does not clear the other cells; keeping a single cell true is left to SetAlignment.
            set
            {
                m_isTopLeft = value;
                RaisePropertyChanged(nameof(IsTopLeft));
            }
        }

        public bool IsTopCenter
        {
            get => m_isTopCenter;
            set
            {
                m_isTopCenter = value;
                RaisePropertyChanged(nameof(IsTopCenter));
            }
        }

        public bool IsTopRight
        {
            get => m_isTopRight;
            set 
            {
                m_isTopRight = value;
                RaisePropertyChanged(nameof(IsTopRight));
            }
        }

        public bool IsCenterLeft
        {
            get => m_isCenterLeft;
            set
            {
                m_isCenterLeft = value;
                RaisePropertyChanged(nameof(IsCenterLeft));
            }
        }

        public bool IsCenterCenter
        {
            get => m_isCenterCenter;
            set
            {
                m_isCenterCenter = value;
                RaisePropertyChanged(nameof(IsCenterCenter));
            }
        }

        public bool IsCenterRight
        {
            get => m_isCenterRight;
            set
            {
                m_isCenterRight = value;
                RaisePropertyChanged(nameof(IsCenterRight));
            }
        }

        public bool IsBottomLeft
        {
            get => m_isBottomLeft;
            set
            {
                m_isBottomLeft = value;
                RaisePropertyChanged(nameof(IsBottomLeft));
            }
        }

        public bool IsBottomCenter
        {
            get => m_isBottomCenter;
            set
            {
                m_isBottomCenter = value;
                RaisePropertyChanged(nameof(IsBottomCenter));
            }
        }

        public bool IsBottomRight
        {
            get => m_isBottomRight;
            set
            {
                m_isBottomRight = value;
                RaisePropertyChanged(nameof(IsBottomRight));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns this so the call can be chained; e.g. Align(VerticalAlignment.Bottom,
        /// HorizontalAlignment.Left) leaves only IsBottomLeft true.
        /// </summary>
        public AlignmentDialogViewModel Align(VerticalAlignment vertical, HorizontalAlignment horizontal)
        {
            SetAlignment(vertical, horizontal);

            return this;
        }

        /// <summary>
        /// Plain property with no change notification; ColorsChanged sets it from the grid, while
        /// Align only writes the cell flags.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get => m_verticalAlignment;
            set => m_verticalAlignment = value;
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get => m_horizontalAlignment;
            set => m_horizontalAlignment = value;
        }

        /// <summary>
        /// Writes the fields directly, so no PropertyChanged is raised for the cells it changes.
        /// </summary>
        private void SetAll(bool value)
        {
            m_isTopLeft = value;
            m_isTopCenter = value;
            m_isTopRight = value;

            m_isCenterLeft = value;
            m_isCenterCenter = value;
            m_isCenterRight = value;

            m_isBottomLeft = value;
            m_isBottomCenter = value;
            m_isBottomRight = value;
        }

        /// <summary>
        /// True when at least one cell is set; ColorsChanged uses it to skip the state where the
        /// grid is empty.
        /// </summary>
        private bool CheckAll()
        {
            return IsTopLeft
                || IsTopCenter
                || IsTopRight
                || IsCenterLeft
                || IsCenterCenter
                || IsCenterRight
                || IsBottomLeft
                || IsBottomCenter
                || IsBottomRight;
        }

        private void SetAlignment(VerticalAlignment vert, HorizontalAlignment hor)
        {
            m_itSelfNotChanging = true;

            // Clearing first keeps at most one cell true afterwards, and only the cell set below
            // raises PropertyChanged.
            SetAll(false);

            // Stretch on either axis matches no branch and leaves every cell false; e.g. Top with
            // Stretch just empties the grid.
            if (vert == VerticalAlignment.Top && hor == HorizontalAlignment.Left)
                IsTopLeft = true;
            else if (vert == VerticalAlignment.Top && hor == HorizontalAlignment.Center)
                IsTopCenter = true;
            else if (vert == VerticalAlignment.Top && hor == HorizontalAlignment.Right)
                IsTopRight = true;
            else if (vert == VerticalAlignment.Center && hor == HorizontalAlignment.Left)
                IsCenterLeft = true;
            else if (vert == VerticalAlignment.Center && hor == HorizontalAlignment.Center)
                IsCenterCenter = true;
            else if (vert == VerticalAlignment.Center && hor == HorizontalAlignment.Right)
                IsCenterRight = true;
            else if (vert == VerticalAlignment.Bottom && hor == HorizontalAlignment.Left)
                IsBottomLeft = true;
            else if (vert == VerticalAlignment.Bottom && hor == HorizontalAlignment.Center)
                IsBottomCenter = true;
            else if (vert == VerticalAlignment.Bottom && hor == HorizontalAlignment.Right)
                IsBottomRight = true;

            m_itSelfNotChanging = false;
        }

        /// <summary>
        /// Checks columns left to right, so if several cells were true the leftmost column wins;
        /// with no cell set the result is Stretch.
        /// </summary>
        private HorizontalAlignment DetermineHorizontalAlignment()
        {
            if (IsTopLeft || IsCenterLeft || IsBottomLeft)
                return HorizontalAlignment.Left;
            if (IsTopCenter || IsCenterCenter || IsBottomCenter)
                return HorizontalAlignment.Center;
            if (IsTopRight || IsCenterRight || IsBottomRight)
                return HorizontalAlignment.Right;

            return HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Same scheme by rows, top first; e.g. with only IsCenterRight true this gives Center, and
        /// DetermineHorizontalAlignment gives Right.
        /// </summary>
        private VerticalAlignment DetermineVerticalAlignment()
        {
            if (IsTopLeft || IsTopCenter || IsTopRight)
                return VerticalAlignment.Top;
            if (IsCenterLeft || IsCenterCenter || IsCenterRight)
                return VerticalAlignment.Center;
            if (IsBottomLeft || IsBottomCenter || IsBottomRight)
                return VerticalAlignment.Bottom;

            return VerticalAlignment.Stretch;
        }

        private void ColorsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Passes all nine cell properties, since each name contains "Is", and returns when no
            // cell is true, so an empty grid raises neither event.
            if (!e.PropertyName.Contains("Is") || !CheckAll())
                return;

            // Raised before the two properties are updated, so a preview handler that reads
            // VerticalAlignment or HorizontalAlignment still sees the previous pair, while its
            // event arguments carry the new one.
            TryRisePreviewAlignmentChanged();

            VerticalAlignment = DetermineVerticalAlignment();
            HorizontalAlignment = DetermineHorizontalAlignment();

            // Raised last, once both properties hold the new alignment.
            RiseChanged();
        }

        private void RiseChanged()
        {
            // If a handler changes a cell and that notification reaches ColorsChanged, the nested
            // call returns here, so AlignmentChanged is not raised recursively.
            if (m_freezeChanges)
                return;

            m_freezeChanges = true;
            AlignmentChanged?.Invoke(this, new AlignmentDialogChangedEventArgs(DetermineVerticalAlignment(), DetermineHorizontalAlignment()));
            m_freezeChanges = false;
        }

        private void TryRisePreviewAlignmentChanged()
        {
            // Same guard as in RiseChanged but with its own flag, so a cell change made inside a
            // preview handler still raises AlignmentChanged.
            if (m_isInRise)
                return;

            m_isInRise = true;
            PreviewAlignmentChanged?.Invoke(this, new AlignmentDialogChangedEventArgs(DetermineVerticalAlignment(), DetermineHorizontalAlignment()));
            m_isInRise = false;
        }
        #endregion

        #region Fields

        /// <summary>
        /// Reentrancy guard for PreviewAlignmentChanged, true while its handlers run.
        /// </summary>
        private bool m_isInRise;

        #endregion
    }
}
