using System;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One removable cell of the report filter bar: the text of one condition that differs from a
    /// new filter and the way to put that condition back to its default.
    /// </summary>
    public class ReportFilterCellViewModel
    {
        private readonly Action<ReportFilter> clearValueAction;

        public ReportFilterCellViewModel(string text, Action<ReportFilter> clearValueAction)
        {
            Text = text;
            this.clearValueAction = clearValueAction;
        }

        public string Text { get; }

        /// <summary>
        /// Puts the cell's condition back to its default on the given filter; the rest of the
        /// filter is kept.
        /// </summary>
        public void ClearValueAction(ReportFilter filter)
        {
            clearValueAction(filter);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
