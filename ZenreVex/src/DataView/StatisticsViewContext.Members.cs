using System;
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class StatisticsViewContext
    {
        /// <summary>The HUD is over a table on which the hero plays, shown for the hero.</summary>
        public bool IsHudOnHero { get; set; }

        /// <summary>The popup is the player's main popup (opened by a click on the HUD).</summary>
        public bool IsMainPopup { get; set; }

        /// <summary>The popup is assigned to a cell (a popup profile or a stat page of one).</summary>
        public bool IsAssignedPopup { get; set; }

        /// <summary>The popup shows one stat's details.</summary>
        public bool IsStatsPopup { get; set; }

        /// <summary>The view is inside a popup that is itself inside another one.</summary>
        public bool IsInnerPopup { get; set; }

        public bool IsReplayer { get; set; }

        /// <summary>The view is a preview in the popup and HUD editor.</summary>
        public bool IsEditorsPreview { get; set; }

        /// <summary>The view shows the hero's own statistics (his ranges, his hands).</summary>
        public bool IsHerosStatistics { get; set; }

        /// <summary>Stats are the hero's against this player rather than the player's own.</summary>
        public bool IsHerosStatisticsMode { get; set; }

        /// <summary>The view belongs to a range research report.</summary>
        public bool IsRangeResearchReport { get; set; }

        /// <summary>The range research report is of one stat only.</summary>
        public bool IsRangeResearchSingleStatReport { get; set; }

        /// <summary>The custom filter of the range research report, when it has one.</summary>
        public Filter RangeResearchReportCustomFilter { get; set; }

        /// <summary>
        /// The room's rules restrict what may be shown (no board or hole-card dependent stats,
        /// fewer colour ranges).
        /// </summary>
        public bool IsRestrictionsApplied { get; set; }

        public bool IsPreflopChartsRestricted { get; set; }

        /// <summary>The room does not allow statistics on this table at all.</summary>
        public bool IsStatisticsProhibited { get; set; }

        /// <summary>The table hides the players' names.</summary>
        public bool IsAnonimousTable { get; set; }

        /// <summary>The table is being played now (not a replay or a report).</summary>
        public bool IsLive { get; set; }

        /// <summary>The stats shown are of the hands played at this table only.</summary>
        public bool IsTableStatsMode { get; set; }

        /// <summary>The player's statistics at this table, used in table statistics mode.</summary>
        public PlayerStatisticsData TablePsd { get; set; }

        public NicknameRoom HeroPlayer { get; set; }

        /// <summary>The note groups the notes views show.</summary>
        public List<NoteGroup> NoteGroups { get; set; }

        public PopupProfile PopupProfile { get; set; }

        /// <summary>Tells the stack size views of a table about new stacks.</summary>
        public PlayerStacksizeDataChangedEventAggregator PlayerStacksizeDataChangedEventAggregator { get; set; }

        /// <summary>
        /// Raised when table statistics mode is switched.
        /// </summary>
        public event EventHandler<TableStatsModeChangedEventArgs> TableStatsModeChanged;

        /// <summary>
        /// Switches table statistics mode and tells the views that follow it.
        /// </summary>
        public void TableStatsMode(bool isActivated)
        {
            if (IsTableStatsMode == isActivated)
                return;

            IsTableStatsMode = isActivated;
            TableStatsModeChanged?.Invoke(this, new TableStatsModeChangedEventArgs { IsTableStatsModeActivated = isActivated });
        }

        /// <summary>
        /// Whether the user owns the pack of a locked entity; the licence decides.
        /// </summary>
        public bool IsPackPurchased(string packId)
        {
            return LicenseProvider.IsPackPurchased(packId);
        }

        /// <summary>
        /// A copy to change for a nested view; lists and aggregators are shared with this one.
        /// </summary>
        public StatisticsViewContext Clone()
        {
            var clone = (StatisticsViewContext)MemberwiseClone();
            clone.TableStatsModeChanged = null;
            return clone;
        }

        public StatisticsViewContext Clone(Action<StatisticsViewContext> change)
        {
            return Clone().Do(change);
        }

        /// <summary>
        /// Applies the change to this context and returns it.
        /// </summary>
        public StatisticsViewContext Do(Action<StatisticsViewContext> change)
        {
            change(this);
            return this;
        }
    }
}
