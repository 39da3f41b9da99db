namespace ZenreVex.Common
{
    /// <summary>
    /// The owner of a folder tree, told of the changes the tree makes itself.
    /// </summary>
    public interface ITreeObserver
    {
        void OnFolderCreated(FolderTreeItem newFolder);
    }
}
