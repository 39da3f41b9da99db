using ZenreVex.Import;

namespace ZenreVex.Database
{
    public interface IDatabaseDialogService
    {
        /// <summary>
        /// Lets the user choose a server and one of its databases of the given types, starting
        /// from the given ones. lockServer keeps the server as given; allowNewDatabase lets a name
        /// not on the server be typed in; a database the filter does not let through is refused
        /// with a message. Null when the user cancels.
        /// </summary>
        DatabaseDialogResult ShowDialog(ServerConnection serverConnection, DatabaseTypes databaseTypes, string databaseName, bool lockServer, bool allowNewDatabase, DatabaseFilterImport filter = null);
    }
}
