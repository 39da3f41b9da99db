using System;
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Hud.Entities;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Everything one HUD is drawn from: the hand at its table and its state, the profile and game
    /// type chosen for it, and the statistics of the players seated.
    /// </summary>
    public class HudData
    {
        public Hand Hand { get; set; }
        public HandSources HandSource { get; set; }
        public IntPtr TableHwnd { get; set; }

        /// <summary>The live messages the hand was built from; null for other sources.</summary>
        public DynamicMessagesSequence DynamicMessage => Hand?.DynamicMessage;

        /// <summary>The hand is at its start, before anyone acted.</summary>
        public bool IsInitialHandState { get; set; }

        /// <summary>The player the seats are turned around, so he sits where the user prefers.</summary>
        public PlayerInHand PlayerOnPrefferedSeat { get; set; }

        /// <summary>The seat the user wants PlayerOnPrefferedSeat drawn at; null keeps every player at his seat.</summary>
        public int? PreferedSeat { get; set; }

        public GameTypeOption GameTypeOption { get; set; }
        public HudProfile HudProfile { get; set; }
        public HudPopupProxy HudPopupProxy { get; set; }

        /// <summary>Each seated player's statistics by nickname; players without any are left out.</summary>
        public Dictionary<string, PlayerStatisticsData> Psds { get; set; } = new Dictionary<string, PlayerStatisticsData>();

        /// <summary>Players whose panels show their statistics at this table only.</summary>
        public List<string> PlayersInTableStatsMode { get; set; } = new List<string>();

        public ShowdownHudInfo ShowdownHudInfo { get; set; }
        public TableHudManager TableHudManager { get; set; }

        /// <summary>The replayer showing the hand, for a replayer HUD.</summary>
        public ReplayerViewModel ReplayerViewModel { get; set; }
    }
}
