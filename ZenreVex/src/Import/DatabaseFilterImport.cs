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
}
