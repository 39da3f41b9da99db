using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class CashSessionViewModel
    {
        /// <summary>
        /// The detail of one cash session of the given players; its graph loads when shown, and
        /// Refresh rebuilds it once IsRefreshRequired is set.
        /// </summary>
        public CashSessionViewModel(CashSession session, IPlayersProvider players)
        {
            Players = players;
            RefreshCommand = new RelayCommand(RefreshExecuted, IsRefreshEnabled);
            Init(session, players);
        }
    }
}
