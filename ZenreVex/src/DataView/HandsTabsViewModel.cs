using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hands tab of a report: the listed hands loaded from the database, each with what the
    /// player in focus won in it (the HandsInTab sorters order the rows).
    /// </summary>
    public class HandsTabsViewModel : ObservableObject
    {
        private readonly List<ReportHandData> handDatas;
        private readonly IFocusedPlayerProvider playerProvider;
        private readonly IHandGroupProvider groupProvider;
        private readonly List<NoteGroup> noteGroups;
        private List<HandInTabsData> hands = new List<HandInTabsData>();

        /// <summary>
        /// Without a group provider the hands are in no filter group; noteGroups may be null.
        /// </summary>
        public HandsTabsViewModel(List<ReportHandData> handDatas, IFocusedPlayerProvider playerProvider, IHandGroupProvider groupProvider, List<NoteGroup> noteGroups)
        {
            this.handDatas = handDatas;
            this.playerProvider = playerProvider;
            this.groupProvider = groupProvider ?? new NullHandGroupProvider();
            this.noteGroups = noteGroups;
        }

        /// <summary>
        /// Empty until LoadAsync has finished.
        /// </summary>
        public List<HandInTabsData> Hands
        {
            get { return hands; }
            private set
            {
                hands = value;
                RaisePropertyChanged("Hands");
            }
        }

        /// <summary>
        /// Loads the hands on a worker thread; a hand no longer in the database (or no longer
        /// parsing) is left out.
        /// </summary>
        public async Task LoadAsync()
        {
            Hands = await Task.Run(() =>
            {
                // One query for all; a missing or unparsable hand comes back as null in its place.
                List<Hand> loaded = HandsFromDatabaseProvider.ToHandsFromDatabase(handDatas.Select(x => x.HandId), false, false);
                var result = new List<HandInTabsData>();
                for (int i = 0; i < handDatas.Count; i++)
                {
                    ReportHandData data = handDatas[i];
                    Hand hand = loaded[i];
                    if (hand == null)
                        continue;

                    result.Add(new HandInTabsData
                    {
                        HandViewProps = HandViewProps.Create(hand)
                            .Player(playerProvider.GetPlayerInFocus(hand))
                            .Group(groupProvider.GetGroup(hand))
                            .NoteGroups(noteGroups)
                            .Build(),
                        // Hands keep cents of their currency; the rows show the main currency.
                        NetWon = data.AmountWon.InMainCurrency(data.Currency) / 100,
                        EvNetWon = (data.AmountWon + data.AllInEvDiff).InMainCurrency(data.Currency) / 100
                    });
                }

                return result;
            });
        }
    }
}
