using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// The hands of a hand list, known by id and read from the database a page at a time as the
    /// list is scrolled; hands inserted later (new hands of a live list) go in among the loaded
    /// ones. It is the list the replayer steps through.
    /// </summary>
    public class HandViewsLazyCollection : ThreadSafeObservableCollection<HandViewProps>, IReplayerHandListProvider
    {
        public const int PageSize = 30;

        private readonly List<HandIdViewProps> handIds;
        private int loadedCount;

        public HandViewsLazyCollection(List<HandIdViewProps> handIds)
        {
            this.handIds = handIds ?? new List<HandIdViewProps>();
            LoadNextPage();
        }

        public bool HasHandsToLoad => loadedCount < handIds.Count;

        /// <summary>
        /// Reads the next page of hands; hands gone from the database or not parsed are left out.
        /// </summary>
        public void LoadNextPage()
        {
            List<HandIdViewProps> page = handIds.Skip(loadedCount).Take(PageSize).ToList();
            if (page.Count == 0)
                return;

            loadedCount += page.Count;
            List<Hand> hands = HandsFromDatabaseProvider.ToHandsFromDatabase(page.Select(x => x.HandId), false, false);
            for (int i = 0; i < page.Count; i++)
            {
                if (hands[i] != null)
                    Add(ToHandViewProps(page[i], hands[i]));
            }
        }

        public List<HandIdViewProps> GetReplayerHandList(Hand hand)
        {
            return this.Select(x => new HandIdViewProps
                {
                    HandId = x.Hand.IdInDatabase ?? 0,
                    Player = x.PlayerInFocus,
                    Group = x.Group,
                    NoteGroups = x.NoteGroups
                })
                .Concat(handIds.Skip(loadedCount))
                .ToList();
        }

        public List<HandViewProps> GetReplayerInitialHands(Hand hand)
        {
            return this.ToList();
        }

        private HandViewProps ToHandViewProps(HandIdViewProps props, Hand hand)
        {
            return new HandViewProps
            {
                Hand = hand,
                PlayerInFocus = GetPlayerInFocus(props, hand),
                Group = props.Group,
                NoteGroups = props.NoteGroups,
                ReplayerHandListProvider = this
            };
        }

        /// <summary>
        /// The given player, unless he is to be found by the filter: then the first player of the
        /// hand who hit it (or, if asked, had its opportunity), with the given action and in the
        /// given cell of the preflop chart when these are set. The hero when nobody is found.
        /// </summary>
        private static string GetPlayerInFocus(HandIdViewProps props, Hand hand)
        {
            Filter filter = props.DetectPlayerBasedOnFilter ? props.CustomFilter ?? props.FilterId.GetEntity<Filter>() : null;
            if (filter != null && hand.Players != null)
            {
                var check = new FilterCheckProxy(filter);
                PlayerInHand player = hand.Players.FirstOrDefault(x =>
                {
                    CheckFilterData data = check.Check(hand, x);
                    if (!(data.HitCaseOpp.Hit || props.DetectPlayerIfHeHitedFilterOpps && data.HitCaseOpp.Opp))
                        return false;
                    if (props.DetectedByFilterPlayerHitedAction != null && data.HitedActionType != props.DetectedByFilterPlayerHitedAction)
                        return false;
                    return props.DetectedByFilterPlayerPocketHandCellNmb == null
                           || x.IsCardsKnown && x.PocketCards.GetPreflopCellNmb() == props.DetectedByFilterPlayerPocketHandCellNmb;
                });
                if (player != null)
                    return player.Nickname;
            }

            return props.Player ?? hand.Heroname;
        }
    }
}
