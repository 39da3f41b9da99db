/*
 * Wraps a single folder path for editing. SetModel and GetModel copy Path between model and view
 * model, and ChangeCommand opens a directory chooser that starts at the current path.
 */
using Common;
using System.Windows.Input;

namespace ZenreVex.Config
{
    public class FolderViewModel
        : ViewModelBase<FolderModel>
    {
        private string _path;

        #region Constructors
        public FolderViewModel(FolderModel model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        #endregion

        #region Revert Functions
        public override void SetModel(FolderModel model)
        {
            Path = model.Path;
        }
        public override FolderModel GetModel(FolderModel model)
        {
            model.Path = Path;
            return model;
        }
        #endregion

        #region Commands

        public ICommand ChangeCommand
        {
            // Each read creates a new command with no can-execute check, so it is always enabled.
            get { return new RelayCommand(ExecuteChange); }
        }

        private void ExecuteChange()
        {
            string path;
            path = Workflow.Get<IFileDialogs>().ChooseDirectory(Path);

            // A null return leaves Path unchanged; any other string, including an empty one,
            // replaces it.
            if (path != null)
            {
                Path = path;
            }
        }


        #endregion

        #region Properties
        public string Path
        {
            get { return _path; }
            set { _path = value; RaisePropertyChanged("Path"); }
        }
        #endregion
    }
}
