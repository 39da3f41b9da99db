using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// A folder of searchable items; after a search it tells whether anything inside it hit.
    /// </summary>
    public interface ISearchableFolder
    {
        IEnumerable<ISearchableFolder> GetChildSearhableFolders();

        List<ISearchableItem> GetChildSearchableItems();

        bool HasSearchHitedItems { get; set; }
    }
}
