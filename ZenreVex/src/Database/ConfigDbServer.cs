/*
 * Holds the database server settings as a lazily loaded, file-backed singleton and decides which
 * connection, database name and data folder callers get. Load moves a settings file left in the
 * working directory's Config folder to the base path before loading. IsUsingCustomServer switches
 * ServerConnection and DatabaseName between the bundled and custom values, and SetCustomServer
 * turns that switch on.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;

namespace ZenreVex.Database
{    [Serializable]
    [ProtoContract]
    public partial class ConfigDbServer : SingleFileObject<ConfigDbServer>, IConnectionProvider
    {        private static ConfigDbServer s_instance;        
        public static ConfigDbServer I
        {            
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {                
                // The instance is built and loaded on the first read only, and later reads return
                // the same object, so every caller sees changes made through SetCustomServer.
                return s_instance ?? ( s_instance = new ConfigDbServer().Load() );
            }
        }
        
        /// <summary>
        /// This field has no ProtoMember number, so the contract never stores it. It stays null
        /// unless it is assigned at run time, and then the bundled branch of ServerConnection
        /// returns null.
        /// </summary>
        public ServerConnection BundledServerConnection;

        [ProtoMember( 1 )]
        public string BundledServerDatabaseName;

        [ProtoMember( 2 )]
        public bool IsUsingCustomServer;

        [ProtoMember( 3 )]
        public ServerConnection CustomServerConnection;

        [ProtoMember( 4 )]
        public string CustomServerDatabaseName { get; set; }

        [ProtoMember( 5 )]
        public string CustomDataDirectory;

        
        public ServerConnection ServerConnection
        {            
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {                
                if( IsUsingCustomServer )
                {                    
                    return CustomServerConnection;
                }

                return BundledServerConnection;
            }
        }
        
        public string DatabaseName
        {            
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {                
                if( IsUsingCustomServer )
                {                    
                    return CustomServerDatabaseName;
                }

                return BundledServerDatabaseName;
            }
        }
        
        public string DataDirectory
        {            
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {                
                // Only the root of the custom path is checked, not the folder itself. With
                // D:\Data, the custom value is returned whenever drive D: exists, even if D:\Data
                // does not. A blank value or a missing drive falls back to the roaming folder.
                if( !String.IsNullOrWhiteSpace( CustomDataDirectory )
                    && Directory.Exists( System.IO.Path.GetPathRoot( CustomDataDirectory ) ) )
                {                    
                    return CustomDataDirectory;
                }

                // Example: with ApplicationData at C:\Users\X\AppData\Roaming this gives
                // C:\Users\X\AppData\Roaming\CalsaLia\h2ndb.
                return String.Format( "{0}\\CalsaLia\\h2ndb", Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );
            }
        }        
        [MethodImpl( MethodImplOptions.NoInlining )]
        public override ConfigDbServer Load()
        {
            string dbServerCopyPath = Environment.CurrentDirectory + @"\Config\DbServer.cg";

            // The move happens before base.Load so the base reads the relocated file. If a file is
            // already at base.Path, the copy in the working directory is left where it is.
            if( File.Exists( dbServerCopyPath )
                && !File.Exists( base.Path ) )
            {
                File.Move( dbServerCopyPath, base.Path );
            }
            
            return base.Load();
        }
        
        [MethodImpl( MethodImplOptions.NoInlining )]
        public ConfigDbServer SetCustomServer( ServerConnection serverConnection, string databaseName )
        {
            // Nothing here writes to disk. Returning this lets further calls be chained onto the
            // result.
            IsUsingCustomServer = true;
            CustomServerConnection = serverConnection;
            CustomServerDatabaseName = databaseName;
            
            return this;
        }        
    }
}
