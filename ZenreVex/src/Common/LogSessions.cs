/*
 * Keeps the program's SmartInspect logging sessions: a fixed set of named sessions created once in
 * the static constructor, plus three caches filled on demand, keyed by table name, window handle,
 * or player-and-table pair. Enable must run first: it points SmartInspect at a pipe and a rotating
 * log file, switches it on, and subscribes to logging-config changes. ApplyConfigLogging then sets
 * each session's Active flag from that config whenever it changes. The Get methods create a
 * session on first request and return the cached one after that, and they share one lock with
 * RemoveSession.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Common;
using Common.CompositeEvents;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Telemetry;
using Microsoft.ApplicationInsights;

namespace ZenreVex.Common
{
    public class LogSessions
    {
        public static SessionAdvanced Main;
        public static SessionAdvanced Network;
        public static SessionAdvanced Import;
        public static SessionAdvanced AutoImport;
        public static SessionAdvanced Database;
        public static SessionAdvanced UserActions;
        public static SessionAdvanced Hud;
        public static SessionAdvanced Config;
        public static SessionAdvanced Replayer;
        public static SessionAdvanced RangeResearch;
        public static SessionAdvanced Notes;
        public static SessionAdvanced Editor;
        public static SessionAdvanced FilterEditor;
        public static SessionAdvanced SideSoftwareMessages;

        /// <summary>
        /// Cache for GetSession(string), keyed by table name; null names are stored under a fixed
        /// substitute key.
        /// </summary>
        private static Dictionary<string, SessionAdvanced> _sessions;
        /// <summary>
        /// Cache for GetTableSession, keyed by the table's window handle; RemoveSession never looks
        /// here, so these entries stay until the process ends.
        /// </summary>
        private static Dictionary<IntPtr, SessionAdvanced> _tableSessions;
        /// <summary>
        /// Cache for GetSession(player, table), keyed by the struct below.
        /// </summary>
        private static Dictionary<NicknameWithTableName, SessionAdvanced> _actionStorageSessions;
        /// <summary>
        /// Guards all three caches during lookup-then-add, so two threads asking for the same key
        /// cannot both create and add a session, which would make Dictionary.Add throw.
        /// </summary>
        private static object _syncObject;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LogSessions()
        {
            // Every fixed session shares the SmartInspect instance and the same telemetry client;
            // only the display name differs.
            Main = new SessionAdvanced(SiAuto.Si, "Main", Telemetric.Main);
            Network = new SessionAdvanced(SiAuto.Si, "Network", Telemetric.Main);
            Import = new SessionAdvanced(SiAuto.Si, "Import", Telemetric.Main);
            AutoImport = new SessionAdvanced(SiAuto.Si, "AutoImport", Telemetric.Main);
            Database = new SessionAdvanced(SiAuto.Si, "Database", Telemetric.Main);
            UserActions = new SessionAdvanced(SiAuto.Si, "UserActions", Telemetric.Main);
            Hud = new SessionAdvanced(SiAuto.Si, "Hud", Telemetric.Main);
            Config = new SessionAdvanced(SiAuto.Si, "Config", Telemetric.Main);
            Replayer = new SessionAdvanced(SiAuto.Si, "Replayer", Telemetric.Main);
            RangeResearch = new SessionAdvanced(SiAuto.Si, "RangeResearch", Telemetric.Main);
            Notes = new SessionAdvanced(SiAuto.Si, "Notes", Telemetric.Main);
            Editor = new SessionAdvanced(SiAuto.Si, "Editor", Telemetric.Main);
            FilterEditor = new SessionAdvanced(SiAuto.Si, "FilterEditor", Telemetric.Main);
            // The field and the session name differ here, so this session appears in the viewer
            // under the shorter name.
            SideSoftwareMessages = new SessionAdvanced(SiAuto.Si, "Messages", Telemetric.Main);

            _sessions = new Dictionary<string, SessionAdvanced>();
            _tableSessions = new Dictionary<IntPtr, SessionAdvanced>();
            _actionStorageSessions = new Dictionary<NicknameWithTableName, SessionAdvanced>();
            _syncObject = new object();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Enable()
        {
            SiAuto.Si.AppName = "CalsaLia";

            // The folder is built from the current working directory, not the executable's folder,
            // so logs land wherever the process was started from.
            string logDir = Environment.CurrentDirectory + @"\logs";
            DirectoryHelper.CreateIfNotExists(logDir);

            string logFile = logDir + @"\logs.sil";
            // Logs go to a live pipe and to a file capped at 1000 MB that rotates weekly;
            // connections are set before Enabled so the first output already uses them.
            SiAuto.Si.Connections = string.Format("pipe(), file(filename=\"{0}\", maxsize=\"{1}MB\", rotate=weekly)", logFile, 1000);
            SiAuto.Si.Enabled = true;

            SiAuto.Main.ClearAll();

            // Applies the current config once at startup, then re-applies it on every change
            // event, so Active flags follow the settings without a restart.
            ApplyConfigLogging(ConfigLogging.I);
            EventAggregator.GetEvent<SingletonChanged<ConfigLogging>>().Subscribe(ApplyConfigLogging);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyConfigLogging(ConfigLogging configLogging)
        {
            //NOTE: следующая строка нужна чтобы ты не удалил лог этого изменения конфига галочки ведения логов
            Main.LogString("ConfigLogging", JsonHelper.Serialize(configLogging));

            // A single HUD flag drives the Hud session and every cached per-table session,
            // including ones created later, since the Get methods read the same flag.
            Hud.Active = ConfigLogging.I.EnableHudLogging;

            _sessions.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
            _tableSessions.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
            _actionStorageSessions.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);

            // Only AutoImport and Database have flags of their own; the other fixed sessions keep
            // whatever Active value they already have.
            AutoImport.Active = ConfigLogging.I.EnableAutoImportLogging;
            Database.Active = ConfigLogging.I.EnableDatabaseLogging;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnStart()
        {
            Main.LogSystem();

            // FileVersionInfo resolves the name against the working directory, so a missing file
            // there makes this call throw.
            Main.LogString("Version", System.Diagnostics.FileVersionInfo.GetVersionInfo("CalsaLia.exe").FileVersion);
            Main.LogObject("CurrentCulture", System.Threading.Thread.CurrentThread.CurrentCulture.ToString());
            Main.LogObject("CurrentUICulture", System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());

            Main.LogString("Default language", LanguageHelper.GetDefaultLanguage().ToString());
            Main.LogString("Current Language", ConfigLanguage.I.Language.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SessionAdvanced GetSession(NicknameRoom player, string tableName)
        {
            lock (_syncObject)
            {
                SessionAdvanced session;
                // As a struct with no equality overrides, the key matches another when both Player
                // and TableName compare equal field by field.
                NicknameWithTableName nicknameWithTableName = new NicknameWithTableName()
                {
                    Player = player,
                    TableName = tableName
                };

                if (_actionStorageSessions.TryGetValue(nicknameWithTableName, out session))
                {
                    return session;
                }

                // The display name joins nickname and table with a comma, so player "A" at table
                // "T1" logs as "A,T1".
                session = new SessionAdvanced(SiAuto.Si, player.Nickname + "," + tableName, Telemetric.Main)
                {
                    Active = ConfigLogging.I.EnableHudLogging
                };

                _actionStorageSessions.Add(nicknameWithTableName, session);

                return session;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SessionAdvanced GetTableSession(IntPtr tableHwnd)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_syncObject, ref lockTaken);

                SessionAdvanced session;
                if (_tableSessions.TryGetValue(tableHwnd, out session))
                {
                    return session;
                }

                // Table-handle sessions get no telemetry client, unlike the other cached sessions,
                // and are named by the handle's numeric text.
                session = new SessionAdvanced(SiAuto.Si, tableHwnd.ToString(), (TelemetryClient)null)
                {
                    Active = ConfigLogging.I.EnableHudLogging
                };

                _tableSessions.Add(tableHwnd, session);

                return session;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_syncObject);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SessionAdvanced GetSession(string tableName)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_syncObject, ref lockTaken);

                // Dictionary keys cannot be null, so every null-named caller shares one session
                // under this substitute name.
                if (tableName == null)
                {
                    tableName = "Null TableNameMask";
                }

                SessionAdvanced session;
                if (_sessions.TryGetValue(tableName, out session))
                {
                    return session;
                }

                session = new SessionAdvanced(SiAuto.Si, tableName, Telemetric.Main)
                {
                    Active = ConfigLogging.I.EnableHudLogging
                };

                _sessions.Add(tableName, session);

                return session;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_syncObject);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveSession(Session ses)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_syncObject, ref lockTaken);

                // Tries the table-name cache first and searches the player/table cache only if
                // nothing was removed there; a session that is not a SessionAdvanced makes the
                // cast throw.
                if (!_sessions.RemoveFirstValue((SessionAdvanced)ses))
                {
                    _actionStorageSessions.RemoveFirstValue((SessionAdvanced)ses);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_syncObject);
                }
            }
        }

        /// <summary>
        /// Composite dictionary key pairing a player with a table name.
        /// </summary>
        private struct NicknameWithTableName
        {
            public NicknameRoom Player;
            public string TableName;
        }
    }
}
