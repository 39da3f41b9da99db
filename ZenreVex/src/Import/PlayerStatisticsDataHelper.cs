/*
 * Merges a player's per-filter check data into PlayerStatisticsData by updating one filter stat
 * entry per filter id in FilterDatas.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public class PlayerStatisticsDataHelper
    {
        #region Public methods

        public static void SaveCheckData(PlayerStatisticsData psd, PlayerCheckData playerCheckData)
        {
            foreach (KeyValuePair<int, CheckFilterData> pair in playerCheckData.FilterDatas)
            {
                // The entry is found or created by filter id together with the game type id of
                // that entry's hand.
                FilterStatData fsd = psd.GetFilterStatDataOrCreate(pair.Key, pair.Value.Hand.GameTypeOption.Id);
                psd.UpdateFilterStat(fsd, pair.Value, false);
            }
        }

        #endregion
    }
}
