using System.Windows;

namespace ZenreVex.Common
{
    public partial class AlignmentDialogViewModel
    {
        /// <summary>
        /// A grid with no cell chosen; choosing a cell sets the alignment and raises the events.
        /// </summary>
        public AlignmentDialogViewModel()
        {
            PropertyChanged += ColorsChanged;
        }

        /// <summary>
        /// A grid showing the given alignment.
        /// </summary>
        public AlignmentDialogViewModel(VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment) : this()
        {
            SetAlignment(verticalAlignment, horizontalAlignment);
            VerticalAlignment = verticalAlignment;
            HorizontalAlignment = horizontalAlignment;
        }
    }
}
