using System;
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
    /// folder of filters is empty) their filters, where the folder doesn't hold them already: the
    /// VPIP filter and the filter of every hand.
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

            // The base profiles' filters come with them: the base filters already in the folder
            // (renamed or not), else new ones under ids that no filter of the user's has.
            // The player's first preflop decision, after any of the up to nine raises that ten seats
            // let come before it: a chance where he could call or raise, a case where he did.
            Filter vpip = BaseFilter(filters, VpipFilterId, () => new Filter
            {
                Name = "VPIP", IsBase = true,
                Streets = { new StreetFilterOptions { Street = Streets.Preflop, ActionRows = Enumerable.Range(0, 10).SelectMany(CallOrRaise).ToList() } }
            });
            Filter hands = BaseFilter(filters, HandsFilterId, () => new Filter { Name = "Hands", IsBase = true });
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

        /// <summary>
        /// The base filter of the given base id: under that id, or where a filter of the user's
        /// holds it, under the first of the ids after it by steps of IdStep that none of the user's
        /// holds, so a start finds again the base filter that an earlier start wrote there. Where
        /// there is none, the created filter is saved under that id.
        /// </summary>
        private static Filter BaseFilter(Repository<Filter> filters, int id, Func<Filter> create)
        {
            Filter filter;
            while ((filter = filters.GetById(id)) != null && !filter.IsBase)
                id += IdStep;
            if (filter != null)
                return filter;

            filter = create();
            filter.Id = id;
            return filter.SaveEntity();
        }

        // Any step above the distance of the two base ids keeps their ids apart.
        private const int IdStep = 1000;
    }
}
