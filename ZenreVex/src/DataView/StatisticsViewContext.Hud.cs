using ZenreVex.Hud;

namespace ZenreVex.DataView
{
    public partial class StatisticsViewContext
    {
        /// <summary>The HUD of the table the view is on; null outside a HUD.</summary>
        public TableHudManager TableHudManager { get; set; }
    }
}
