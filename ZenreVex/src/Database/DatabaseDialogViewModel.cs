using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The database dialog: a server to connect to, its databases of the wanted types, the one
    /// chosen.
    /// </summary>
    public class DatabaseDialogViewModel : ObservableObject
    {
        private readonly DatabaseTypes _databaseTypes;
        private string _host;
        private string _port;
        private string _user;
        private string _databaseName;
        private List<string> _databases = new List<string>();
        private string _error;

        public DatabaseDialogViewModel(ServerConnection serverConnection, DatabaseTypes databaseTypes, string databaseName, bool lockServer, bool allowNewDatabase)
        {
            _databaseTypes = databaseTypes;
            _host = serverConnection.Host;
            _port = serverConnection.Port > 0 ? serverConnection.Port.ToString(CultureInfo.InvariantCulture) : "";
            _user = serverConnection.User;
            Password = serverConnection.Password;
            _databaseName = databaseName;
            IsServerLocked = lockServer;
            AllowNewDatabase = allowNewDatabase;
        }

        public bool IsServerLocked { get; }

        public bool AllowNewDatabase { get; }

        public string Host { get => _host; set { _host = value; RaisePropertyChanged(); } }

        public string Port { get => _port; set { _port = value; RaisePropertyChanged(); } }

        public string User { get => _user; set { _user = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Set from the password box, which does not bind.
        /// </summary>
        public string Password { get; set; }

        public string DatabaseName { get => _databaseName; set { _databaseName = value; RaisePropertyChanged(); } }

        public List<string> Databases { get => _databases; private set { _databases = value; RaisePropertyChanged(); } }

        public string Error { get => _error; private set { _error = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Lists the server's databases of the wanted types; a failed connection shows its error.
        /// </summary>
        public ICommand ConnectCommand => new RelayCommand(Connect);

        public ServerConnection GetServerConnection()
        {
            int.TryParse(Port, NumberStyles.Integer, CultureInfo.InvariantCulture, out var port);
            return new ServerConnection { Host = Host, Port = port, User = User, Password = Password };
        }

        /// <summary>
        /// A database is chosen when it is one of those listed, or any name where new ones are
        /// allowed.
        /// </summary>
        public bool CanAccept()
        {
            return !string.IsNullOrWhiteSpace(DatabaseName) && (AllowNewDatabase || Databases.Contains(DatabaseName));
        }

        private void Connect()
        {
            try
            {
                var serverConnection = GetServerConnection();
                Databases = PgDatabaseHelper.GetDatabaseNames(serverConnection).Where(x => IsOfWantedType(serverConnection, x)).ToList();
                Error = null;
            }
            catch (Exception e)
            {
                Databases = new List<string>();
                Error = e.Message;
            }
        }

        /// <summary>
        /// This program's databases are those it built; any other database may be another
        /// tracker's.
        /// </summary>
        private bool IsOfWantedType(ServerConnection serverConnection, string databaseName)
        {
            var isOwn = DatabaseService.IsBuilt(serverConnection, databaseName);
            return isOwn ? _databaseTypes.HasFlag(DatabaseTypes.H2N3) : (_databaseTypes & ~DatabaseTypes.H2N3) != 0;
        }
    }
}
