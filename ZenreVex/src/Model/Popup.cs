using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Layout of a popup or a HUD: its stat pages (tabs) and how the tabs look.
    /// </summary>
    [ProtoContract]
    public class Popup : ProtoObject, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public List<StatPage> StatPages = new List<StatPage>();

        [ProtoMember(2)]
        public string Background = "Black";

        [ProtoMember(3)]
        public bool IsSmallerTabsSize;

        [ProtoMember(4, IsRequired = true)]
        public PopupTabsPlacement TabsPlacement;

        public Popup()
        {
        }

        /// <summary>
        /// A popup of one page, for a stat page opened on its own.
        /// </summary>
        public Popup(StatPage statPage)
        {
            StatPages.Add(statPage);
        }

        public IEnumerable<StatPageItem> GetAllStatPageItems()
        {
            return StatPages.Where(x => x?.StatPageItems != null).SelectMany(x => x.StatPageItems);
        }

        /// <summary>
        /// Cells of every stats table on every page.
        /// </summary>
        public IEnumerable<StatsTableCell> GetAllCells()
        {
            return GetAllStatPageItems()
                .Select(x => x.Content)
                .OfType<StatsTable>()
                .Where(x => x.Cells != null)
                .SelectMany(x => x.Cells);
        }

        /// <summary>
        /// Every content that shows a filter: page items themselves and cells of stats tables.
        /// </summary>
        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            return GetAllStatPageItems().Select(x => x.Content).OfType<IFilterContainer>()
                .Concat(GetAllCells().Select(x => x.Content).OfType<IFilterContainer>());
        }

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            return GetAllStatPageItems().SelectMany(x => x.GetFiltersToImport(includeAssignedPopups));
        }
    }
}
