using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Lets through, of the databases chosen in a database dialog, those of another tracker that
    /// hands can be imported from.
    /// </summary>
    public class DatabaseFilterImport
    {
        public bool IsAccepted(ServerConnection serverConnection, string databaseName)
        {
            return SideTrackersHelper.FindSideTrackerService(serverConnection, databaseName) != null;
        }
    }

    public static class DatabaseDialogServiceExtensions
    {
        /// <summary>
        /// Shows the dialog; a database the filter does not let through is refused with a message
        /// and gives null, as a cancel does.
        /// </summary>
        public static DatabaseDialogResult ShowDialog(this IDatabaseDialogService service, ServerConnection serverConnection, DatabaseTypes databaseTypes,
            string databaseName, bool lockServer, bool allowNewDatabase, DatabaseFilterImport filter)
        {
            DatabaseDialogResult result = service.ShowDialog(serverConnection, databaseTypes, databaseName, lockServer, allowNewDatabase);
            if (result?.ServerConnection == null || string.IsNullOrWhiteSpace(result.DatabaseName) || filter.IsAccepted(result.ServerConnection, result.DatabaseName))
                return result;

            Workflow.Get<IMessageDialogService>().ShowOkDialog(string.Format(Properties.MainWindow.NotSideTrackerDatabase, result.DatabaseName));
            return null;
        }
    }
}
