namespace ZenreVex.DataView
{
    /// <summary>
    /// The data context of a player's main popup: the player's data and where the popup is shown.
    /// </summary>
    public class MainPopupViewModel
    {
        public StatisticsViewData Data { get; }

        public StatisticsViewContext Context { get; }

        public MainPopupViewModel(StatisticsViewData data, StatisticsViewContext context)
        {
            Data = data;
            Context = context;
        }
    }
}
