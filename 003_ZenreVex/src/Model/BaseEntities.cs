using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// The entities that come with the program, written on the first start: the HUD profile whose
    /// seat table shows VPIP and the hands counter, and the player's popup of one page showing VPIP,
    /// each where its Config folder holds no profile of its type, and with them (or where the
    /// folder of filters is empty) their filters: the VPIP filter and the filter of every hand.
    /// </summary>
    public static class BaseEntities
    {
        public const int VpipFilterId = 1;
        public const int HandsFilterId = 4;

        public static void SaveIfNone()
        {
            var filters = Workflow.Get<Repository<Filter>>();
            bool noHud = None<HudProfile>(), noPopup = None<PopupProfile>();
            if (!noHud && !noPopup && filters.ListObjects.Count > 0)
                return;

            // The base profiles' filters come with them, under ids that no filter of the user's has.
            // The player's first preflop decision, after any of the up to nine raises that ten seats
            // let come before it: a chance where he could call or raise, a case where he did.
            var vpip = new Filter
            {
                Id = FreeId(filters, VpipFilterId), Name = "VPIP", IsBase = true,
                Streets = { new StreetFilterOptions { Street = Streets.Preflop, ActionRows = Enumerable.Range(0, 10).SelectMany(CallOrRaise).ToList() } }
            }.SaveEntity();
            var hands = new Filter { Id = FreeId(filters, HandsFilterId), Name = "Hands", IsBase = true }.SaveEntity();
            if (noHud)
                new HudProfile { Id = 2, Name = "Base HUD", IsBase = true, Popup = OneTable(new StatCellContent<Filter> { FilterId = vpip.Id }, new HandsCounterCellContent { FilterId = hands.Id }) }.SaveEntity();
            if (noPopup)
                new PopupProfile { Id = 3, Name = "Base popup", IsBase = true, Popup = OneTable(new TextCellContent("VPIP"), new StatCellContent<Filter> { FilterId = vpip.Id }) }.SaveEntity();
        }

        /// <summary>The player's call and the player's raise after the others' raises.</summary>
        private static IEnumerable<ActionRow> CallOrRaise(int raises) => new[] { ActionTypes.Call, ActionTypes.Raise }.Select(type => new ActionRow
        {
            Actions = Enumerable.Range(0, raises).Select(x => new ActionInFilter(ActionTypes.Raise, false)).Append(new ActionInFilter(type, true)).ToList()
        });

        /// <summary>A page of one table: one row of the given cells.</summary>
        private static Popup OneTable(params ProtoObject[] contents) => new Popup(new StatPage
        {
            Name = "Stats",
            StatPageItems =
            {
                new StatPageItem
                {
                    Content = new StatsTable { RowCount = 1, ColumnCount = contents.Length, Cells = contents.Select((x, i) => new StatsTableCell { Column = i, Content = x }).ToList() }
                }
            }
        });

        private static bool None<T>() where T : MultiEntity => Workflow.Get<Repository<T>>().ListObjects.Count == 0;

        private static int FreeId(Repository<Filter> filters, int id)
        {
            while (filters.Contains(id))
                id = IdHelper.GenerateUniqueId();
            return id;
        }
    }
}
