using System.Windows;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public static class ImportProfilesDialogService
    {
        /// <summary>
        /// After the HUD profile of a game type was switched, tells the user before an import that
        /// the hands imported before keep the stats they were built with; false when he does not go
        /// on. Asked once per switch.
        /// </summary>
        public static bool ShowDialogIfRequired()
        {
            if (!ConfigGameTypes.I.RequiresProfilesDialog)
                return true;

            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.ProfilesChangedBeforeImport, false) != MessageBoxResult.Yes)
                return false;

            ConfigGameTypes.I.RequiresProfilesDialog = false;
            ConfigGameTypes.I.Save();
            return true;
        }
    }
}
