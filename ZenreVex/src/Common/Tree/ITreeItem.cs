using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    /// <summary>
    /// An item of an entity folder tree: a folder or an entity in a folder.
    /// </summary>
    public interface ITreeItem : ISearchableItem
    {
        /// <summary>
        /// The folder that holds the item; null for the root.
        /// </summary>
        FolderTreeItem ParentFolder { get; set; }

        bool IsSelected { get; set; }

        /// <summary>
        /// Called when the user deletes the item, before it is taken out of its folder.
        /// </summary>
        void OnDeleted();
    }
}
