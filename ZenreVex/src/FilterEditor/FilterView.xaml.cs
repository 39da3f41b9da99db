/*
 * Resizes the action details panel while a splitter is dragged, never below
 * SidePanelsDefaultWidth, and saves the final width to the editor config.
 */
using ZenreVex.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZenreVex.FilterEditor
{
    public partial class FilterView : UserControl
    {
        public double SidePanelsDefaultWidth;

        private void GridSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Dragging right shrinks the cap: a default of 200, a MaxWidth of 300 and a change of
            // 40 give 260, while a change of 150 floors at 200.
            this.ActionDetailsView.MaxWidth = Math.Max(this.SidePanelsDefaultWidth, this.ActionDetailsView.MaxWidth - e.HorizontalChange);
            // NaN Width means auto sizing, which is left alone.
            if (!double.IsNaN(this.ActionDetailsView.Width))
            {
                this.ActionDetailsView.Width = Math.Max(this.SidePanelsDefaultWidth, Math.Min(this.ActionDetailsView.MaxWidth, this.ActionDetailsView.Width - e.HorizontalChange));
            }
        }

        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            ConfigFilterEditorWindow.I.ActionDetailsPanelWidth = this.ActionDetailsView.Width;
            ConfigFilterEditorWindow.I.Save();
        }
    }
}
