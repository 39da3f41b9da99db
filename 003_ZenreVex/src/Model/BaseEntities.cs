using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// The entities that come with the program, written on the first start into their Config
    /// folders where those hold none of their type: the VPIP filter and the filter of every hand,
    /// the HUD profile whose seat table shows VPIP and the hands counter, and the player's popup
    /// of one page showing VPIP.
    /// </summary>
    public static class BaseEntities
    {
        public const int VpipFilterId = 1;
        public const int HandsFilterId = 4;

        public static void SaveIfNone()
        {
            // The player's first preflop decision, after any of the up to nine raises that ten seats
            // let come before it: a chance where he could call or raise, a case where he did.
            SaveIfNone(new Filter
            {
                Id = VpipFilterId, Name = "VPIP", IsBase = true,
                Streets = { new StreetFilterOptions { Street = Streets.Preflop, ActionRows = Enumerable.Range(0, 10).SelectMany(CallOrRaise).ToList() } }
            }, new Filter { Id = HandsFilterId, Name = "Hands", IsBase = true });
            SaveIfNone(new HudProfile { Id = 2, Name = "Base HUD", IsBase = true, Popup = OneTable(new StatCellContent<Filter> { FilterId = VpipFilterId }, new HandsCounterCellContent { FilterId = HandsFilterId }) });
            SaveIfNone(new PopupProfile { Id = 3, Name = "Base popup", IsBase = true, Popup = OneTable(new TextCellContent("VPIP"), new StatCellContent<Filter> { FilterId = VpipFilterId }) });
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

        private static void SaveIfNone<T>(params T[] entities) where T : MultiEntity
        {
            if (Workflow.Get<Repository<T>>().ListObjects.Count == 0)
                entities.ToList().ForEach(x => x.SaveEntity());
        }
    }
}
