/*
 * Builds and refreshes the hand list shown for a statistic filter. GetRootView creates the list in
 * one of two ways: from all preflop hand ids (optionally favorites only) when displayAllHands is
 * set, or from the distinct postflop hand ids with their filter groups. OnFilterStatDataChanged
 * queues the newest hand id from the stat data and flags an update. UpdateRootView then loads the
 * queued hands that are not yet listed from the database, inserts them at the top, and empties the
 * queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Logical element for containers of hand list views.
    /// </summary>
    public partial class HandsContainerViewLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewData statisticsViewData;
        private readonly StatisticsViewContext statisticsViewContext;
        private readonly Size size;
        private readonly Filter filter;
        private readonly bool displayAllHands;
        private readonly bool? favoritesOnly;
        private readonly List<int> newFilterHands = new List<int>();

        private const int maxLazyHandsCount = 500;

        #region Event handlers
        /// <summary>
        /// Method that triggers when filter stat data changes.
        /// </summary>
        public void OnFilterStatDataChanged()
        {
            // With no filter nothing is queued. UpdateRootView calls IsPreflopFilter on the filter
            // for every queued hand.
            if (this.filter == null)
                return;

            int? lastHandId;
            // Only the newest entry is queued: the last preflop cell or the last postflop hand id,
            // depending on the filter's kind.
            if (this.filter.IsPreflopFilter())
            {
                lastHandId = this.statisticsViewData.StatData?.PreflopDiagramData?.PreflopCellDatas?.Last().HandId;
            }
            else
            {
                lastHandId = this.statisticsViewData.StatData?.PostflopDiagramData?.HandsIds?.Last().HandId;
            }

            // Missing diagram data or a missing list gives null, so nothing is queued and no
            // update is requested.
            if (lastHandId == null)
                return;

            this.newFilterHands.Add(lastHandId.Value);
            this.RequiresUpdate = true;
        }
        #endregion

        
        /// <inheritdoc />
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            // Apply changes to container.
            var handList = (HandViewsLazyCollection) ((HandListView) rootView).DataContext;
            // Hands whose database id is already in the list are skipped, so an event for a hand
            // already shown adds nothing.
            var newHands = this.newFilterHands.Where(
                x => !handList.Any(y => y.Hand.IdInDatabase == x));
            foreach (var hand in HandsFromDatabaseProvider.ToHandsFromDatabase(newHands, true, true))
            {
                FilterGroup filterGroup;
                if (this.filter.IsPreflopFilter())
                    filterGroup = null;
                else if (this.statisticsViewData.StatData != null)
                {
                    var postflopHands = this.statisticsViewData.StatData.PostflopDiagramData.HandsIds;
                    // The group comes from the last postflop entry with this hand's id. If
                    // HandsIds is null, the group stays null.
                    filterGroup = postflopHands?.Last(x => x.HandId == hand.IdInDatabase).FilterGroupId
                        .GetFilterGroupLongId().GetEntity<FilterGroup>();
                }
                else
                    filterGroup = null;
                // Inserting at index 0 puts newly arrived hands above the ones already shown.
                handList.Insert(0,
                    new HandViewProps
                    {
                        Hand = hand,
                        PlayerInFocus = this.statisticsViewData.Nickname,
                        Group = filterGroup,
                    }.WithReplayerHandListProvider(handList));
            }
            // Emptying the queue makes the next update insert only hands that are queued after
            // this one.
            this.newFilterHands.Clear();

            return (HandListView) rootView;
        }

        /// <inheritdoc />
        public override FrameworkElement GetRootView()
        {
            // Create new container.
            HandListView handListView = null;
            if (this.statisticsViewData.StatData != null && this.filter != null)
            {
                // All hands are shown only when preflop data exists. Otherwise the postflop hand
                // ids are used, each with its own filter group.
                if (this.displayAllHands && this.statisticsViewData.StatData.PreflopDiagramData != null)
                {
                    handListView = HandListView.Create(HandIdViewProps
                        .FromHandIds(this.statisticsViewData.StatData?.PreflopDiagramData.GetHandsIdsAll(this.favoritesOnly),
                            builder => builder
                                .Player(this.statisticsViewData.Player.Nickname)
                                .DetectPlayerBasedOnFilter(this.statisticsViewContext.IsRangeResearchReport)
                                .Filter(this.filter.Id)
                                .NoteGroups(this.statisticsViewContext.NoteGroups)));
                }
                else if (!this.displayAllHands && this.statisticsViewData.StatData.PostflopDiagramData?.HandsIds != null)
                {
                    // The same hand id can occur in several postflop entries, and DistinctBy keeps
                    // one entry for each id so each hand is listed once.
                    handListView = HandListView.Create(
                        this.statisticsViewData.StatData
                            .PostflopDiagramData.HandsIds
                            .DistinctBy(x => (IComparable) x.HandId, x => x.HandId)
                            .Select(x => new HandIdViewPropsBuilder(x.HandId)
                                .Player(this.statisticsViewData.Nickname)
                                .DetectPlayerBasedOnFilter(this.statisticsViewContext.IsRangeResearchReport)
                                .Group(x.FilterGroupId.GetFilterGroupLongId().GetEntity<FilterGroup>())
                                .NoteGroups(this.statisticsViewContext.NoteGroups)
                                .Filter(this.filter.Id)
                                .Build()).ToList());
                }
            }

            // When stat data, the filter or the needed diagram data is missing, an empty list view
            // is used. Either way the view is capped at the container size.
            var rootView = this.SetProperties(handListView ?? new HandListView());
            rootView.MaxWidth = this.size.Width;
            rootView.MaxHeight = this.size.Height;
            return rootView;
        }
    }
}
