/*
 * Edits the auto-import settings: the folders to watch, an archive folder with its on/off flag,
 * and an optional second tracker database to import from. SetModel copies the model into bindable
 * properties and wraps each folder path in a folder view model. GetModel writes the values back,
 * turning those view models into plain paths again. The three side-tracker values are copied as a
 * group, and the model's side tracker service is reset only when one of them changed.
 * ChangeSideDatabaseCommand lets the user pick a new database name and connection.
 */
using ZenreVex.Common.UndoRedo.Interfaces;
using Common;
using ZenreVex.Database;
using System.Linq;
using System.Windows.Input;

namespace ZenreVex.Config
{
    public class ConfigAutoImportViewModel
        : ConfigViewModelBase<ConfigAutoImport>
    {
        #region Public Fields
        /// <summary>
        /// A plain field, so assigning it raises no property change. After SetModel it is never
        /// null, because a null connection in the model is replaced by a new one.
        /// </summary>
        public ServerConnection SideServerConnection;
        #endregion

        #region Constructors
        public ConfigAutoImportViewModel(ConfigAutoImport model,bool setModel = true, object parent = null)
            : base( model, setModel, parent)
        {
        }
        #endregion

        #region Revert Functions
        public override void SetModel(ConfigAutoImport model)
        {
            // Each call builds a new UndoRedoManager for the list, so none is carried over from an
            // earlier SetModel.
            AutoImportFolders = new FoldersListViewModel(model.AutoImportFolders.Select(x => new FolderModel(x)).ToList(), new Common.UndoRedo.Zenmenia.UndoRedoManager());
            ArchiveDirectory = new FolderViewModel(new FolderModel(model.ArchiveDirectory), true);
            EnableArchive = model.EnableArchive;
            EnableImportFromSideTracker = model.EnableImportFromSideTracker;
            SideDatabaseName = model.SideDatabaseName;
            // Falling back to an empty connection gives the dialog and the Equals check below an
            // object instead of null.
            SideServerConnection = model.SideServerConnection ?? new ServerConnection();
        }
        public override ConfigAutoImport GetModel(ConfigAutoImport model)
        {
            model.AutoImportFolders = AutoImportFolders.GetModel().Select(x => x.Path).ToList();
            model.ArchiveDirectory = ArchiveDirectory.GetModel().Path;
            model.EnableArchive = EnableArchive;

            // object.Equals treats two nulls as equal and otherwise defers to ServerConnection's
            // own Equals. Example: if only the name changed from "A" to "B", all three values are
            // copied and the service is reset; if nothing changed, the existing service is kept.
            if (model.EnableImportFromSideTracker != EnableImportFromSideTracker
                || model.SideDatabaseName != SideDatabaseName
                || !Equals(model.SideServerConnection, SideServerConnection))
            {
                model.EnableImportFromSideTracker = EnableImportFromSideTracker;
                model.SideDatabaseName = SideDatabaseName;
                model.SideServerConnection = SideServerConnection;
                model.ResetSideTrackerService();
            }

            // This check runs after the copy above, so it overrides the enabled flag. A blank or
            // whitespace name saves import as disabled, even though the view model property still
            // reads true.
            if(string.IsNullOrWhiteSpace(SideDatabaseName) || model.SideServerConnection == null)
            {
                model.EnableImportFromSideTracker = false;
            }

            return model;
        }
        #endregion

        #region Propetries
        public FoldersListViewModel AutoImportFolders
        {
            get { return _autoImportFolders; }
            set { _autoImportFolders = value; RaisePropertyChanged("AutoImportFolders"); }
        }
        public FolderViewModel ArchiveDirectory
        {
            get { return _archiveDirectory; }
            set { _archiveDirectory = value; RaisePropertyChanged("ArchiveDirectory"); }
        }
        public bool EnableArchive
        {
            get { return _enableArchive; }
            set { _enableArchive = value; RaisePropertyChanged("EnableArchive"); }
        }
        public bool EnableImportFromSideTracker
        {
            get { return _enableImportFromSideTracker; }
            set { _enableImportFromSideTracker = value; RaisePropertyChanged("EnableImportFromSideTracker"); }
        }
        public string SideDatabaseName
        {
            get { return _sideDatabaseName; }
            set { _sideDatabaseName = value; RaisePropertyChanged("SideDatabaseName"); }
        }


        /// <summary>
        /// Each read returns a new RelayCommand, which can run only while
        /// EnableImportFromSideTracker is true.
        /// </summary>
        public ICommand ChangeSideDatabaseCommand
        {
            get { return new RelayCommand(ChangeSideDatabase, CanChangeSideDatabase); }
        }

        #endregion

        #region Private Methods
        private void ChangeSideDatabase()
        {
            // The dialog starts from the current connection and name and is limited to the three
            // database type flags OR-ed together.
            var result = Workflow.Get<IDatabaseDialogService>().ShowDialog(SideServerConnection, DatabaseTypes.PT4 | DatabaseTypes.HM2 | DatabaseTypes.HM1, SideDatabaseName, false, false);
            // A null result leaves the current name and connection as they were.
            if (result != null)
            {
                SideDatabaseName = result.DatabaseName;
                SideServerConnection = result.ServerConnection;
            }
        }
        private bool CanChangeSideDatabase()
        {
            return EnableImportFromSideTracker;
        }
        #endregion


        #region Private Properties
        private FoldersListViewModel _autoImportFolders;
        private FolderViewModel _archiveDirectory;
        private bool _enableArchive;
        private bool _enableImportFromSideTracker;

        private string _sideDatabaseName;
        #endregion
    }
}
