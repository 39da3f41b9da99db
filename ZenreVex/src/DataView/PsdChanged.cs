/*
 * Prism composite event whose payload describes a change to player statistics: player, game type,
 * changed filter ids, statistics data, check data and a hand.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using Microsoft.Practices.Prism.Events;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
namespace ZenreVex.DataView
{
    public class PsdChanged : CompositePresentationEvent<PsdChangedEventArgs> { }

    public class PsdChangedEventArgs
    {
        public NicknameRoom Player;
        public GameType GameType;
        public GameTypeOption GameTypeOption;
        /// <summary>
        /// Ids of the filters affected by this change.
        /// </summary>
        public List<int> ChangedFiltersIds;
        public PlayerStatisticsData Psd;
        public PlayerCheckData PlayerCheckData;
        public Hand Hand;
    }
}
