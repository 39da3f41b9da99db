/*
 * Adds a folder by asking for a directory and, if one is returned, appending a new folder view
 * model built from its path.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public partial class FoldersListViewModel
        : ListViewModel<FolderModel, FolderViewModel>
    {
        #region Revert Functions
        public override void OnAddNewItemExecute()
        {
            string path;
            path = Workflow.Get<IFileDialogs>().ChooseDirectory();

            // A null return adds nothing. The chosen path is not checked against folders already
            // in the list, so duplicates can be added.
            if (path != null)
            {
                AddItem(new FolderViewModel(new FolderModel(path), true));
            }
        }
        #endregion
    }

}
