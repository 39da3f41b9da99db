using Common;

namespace ZenreVex.DataView
{
    public partial class ExpressionStatChangedEventAggregator
    {
        /// <summary>
        /// Hears every change of a player's statistics, and tells the expression cells of that
        /// player whose stats use a changed filter.
        /// </summary>
        public ExpressionStatChangedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(OnPsdChanged);
        }
    }
}
