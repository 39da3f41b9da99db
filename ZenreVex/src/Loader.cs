/*
 * Runs the application's startup in a fixed order: local database preparation, model
 * initialization, a key exchange with the server, a version check and then a license or trial
 * lookup. The caller's observer receives status text and connection events throughout. LoadAsync
 * returns true only when every step completes; it returns false when the server reports the client
 * version as unsupported or forces an update. ComponentLoad is a shorter synchronous path that
 * prepares the bundled database server and the model without any server contact.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Providers;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.Telemetry;

namespace ZenreVex
{
    public class Loader
    {
        /// <summary>
        /// Started at the beginning of LoadAsync and never stopped in this class, so it measures
        /// time since loading began.
        /// </summary>
        public static Stopwatch LoadingClock;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<bool> LoadAsync(ILoadStatusObserver observer)
        {
            LoadingClock = Stopwatch.StartNew();

            LogSessions.Enable();
            LogSessions.OnStart();

            // Without administrator rights this shows a message, records a telemetry event and
            // asks the application to shut down.
            if (!WindowsRolesHelper.IsAdministrator())
            {
                MessageBox.Show("Please, start application from Administrator. (Right click on calsalia's icon -> Run as Administrator)");
                Telemetric.Main.TrackEvent(TeleEvents.RunNotFromAdmin);
                ApplicationHelper.ShutDown();
            }

            UpdateFirstRunner.Run(new Update3_1_17());

            observer.OnStatusChanged("Connecting to database...");

            // The database and game-type configurations are logged as JSON before any connection
            // is attempted.
            LogSessions.Config.LogString("ConfigDbServer", JsonHelper.Serialize(ConfigDbServer.I));
            LogSessions.Config.LogString("ConfigGameTypes", JsonHelper.Serialize(ConfigGameTypes.I));

            await DatabaseLoader.LoadAsync(observer);

            // The local database is prepared only when the configuration does not use a custom
            // server.
            if (!ConfigDbServer.I.IsUsingCustomServer)
            {
                // A rebuild is needed only if the database exists but is not built; a missing
                // database leaves this false and nothing is dropped.
                var rebuildDatabase = await Task<bool>.Factory.StartNew(() => PgDatabaseHelper.DatabaseExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection) &&
                                                                              !DatabaseService.IsBuilt(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName)
                );

                if (rebuildDatabase)
                {
                    PgDatabaseHelper.DropDatabase(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName);
                }

                // After a possible drop, this creates the database, so the exists-but-not-built
                // case ends with a fresh database.
                await DatabaseLoader.CreateDatabaseIfNotExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection, observer);
            }

            // Assigned before the schema update and module initialization that follow.
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;

            await Task.Factory.StartNew(() =>
            {
                DatabaseService.UpdateDatabase();
            });

            var pgVersion = PgDatabaseHelper.GetVersion();
            LogSessions.Database.LogString("PostgreSQL version", pgVersion);
            Telemetric.SetContextProperty(TeleProperties.PgVersion, pgVersion);

            observer.OnStatusChanged("Loading application...");
            await Task.Factory.StartNew(() =>
            {
                new ZenreVexModule().Initialize();
            });

            ZenreVexModule.OverrideMetadata();

            // The observer is kept in the disconnected state until the key request below succeeds
            // and OnReconnected is called.
            observer.OnConnectionLost();

            // The resolved sender is registered as an instance so later resolutions can return
            // this object.
            var encryptedMessageSender = Workflow.Get<EncryptedMessageSender>();
            Workflow.RegisterInstance(encryptedMessageSender);

            await encryptedMessageSender.RequestKeyUntilConnectedAsync(observer);
            observer.OnReconnected();
            LogSessions.Main.LogMessage("Connected to server");

            var versionInfo = await encryptedMessageSender.RequestUntilConnectedAsync(new VersionInfoRequest { CurrentClientVersion = VersionProvider.VersionString.ToString() }, observer);

            if (versionInfo.IsUnsupported)
            {
                observer.OnStatusChanged(MainWindow.UnsupportedVersion);
                // Holds the unsupported-version status for three seconds before returning false.
                await Task.Delay(3000);
                return false;
            }

            // A required update is downloaded only when the server's current version differs from
            // the local version string.
            if (versionInfo.IsRequired && versionInfo.CurrentVersion != VersionProvider.VersionString.ToString())
            {
                observer.OnStatusChanged(MainWindow.DownloadingRequiredUpdate);
                await UpdateHelper.DownloadAndUpdate(new DownloadProgressObserver());
                return false;
            }

            // Reached only for supported versions that need no forced update.
            VersionProvider.VersionInfo = versionInfo;
            ExternalUrlProvider.ReadLinksFromVersionInfo(versionInfo);

            var serialKey = SerialKeyProvider.SerialKey;
            // A null serial key selects the trial path; any key selects the subscription path.
            if (serialKey == null)
            {
                Telemetric.SetContextProperty(TeleProperties.HasSerialKey, false);
                var trialInfo = await encryptedMessageSender.RequestUntilConnectedAsync(new TrialInfoRequest(), observer);

                LicenseProvider.TrialInfoAnswer = trialInfo;
                // The sender's decryptor is stored alongside the answer and passed to every
                // TrialInfo and SubscriptionInfo call below.
                LicenseProvider.Decryptor = encryptedMessageSender.Decryptor;

                Telemetric.SetContextProperty(TeleProperties.HasActiveTrial, LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
                Telemetric.SetContextProperty(TeleProperties.HasExpiredTrial, !LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
                Telemetric.Main.TrackMetric(TeleMetrics.TrialDaysLeft, LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).DaysLeft);
            }
            else
            {
                Telemetric.SetContextProperty(TeleProperties.HasSerialKey, true);

                var licenseInfo = await encryptedMessageSender.RequestUntilConnectedAsync(new LicenseInfoRequest(), observer);

                LicenseProvider.LicenseInfoAnswer = licenseInfo;
                LicenseProvider.Decryptor = encryptedMessageSender.Decryptor;
                if (LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).IsActive)
                {
                    Telemetric.SetContextProperty(TeleProperties.HasActiveSubscription, true);
                    // For an active subscription this is the number of days until the end date.
                    Telemetric.Main.TrackMetric(TeleMetrics.DaysSubscriptionLeft, (LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).DateEnds - DateTime.Now).TotalDays);
                }
                else
                {
                    Telemetric.SetContextProperty(TeleProperties.HasExpiredSubsctiption, true);

                    // For an expired subscription the subtraction is reversed, so an end date
                    // three days ago records 3.
                    Telemetric.Main.TrackMetric(TeleMetrics.DaysSubscriptionLeft, (DateTime.Now - LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).DateEnds).TotalDays);
                }

                // Runs for every serial-key user, whether the subscription is active or expired.
                ModelModule.RemoveHighlyLockedMultiEntities<HudProfile>();
                ModelModule.RemoveHighlyLockedMultiEntities<PopupProfile>();

                Telemetric.SetContextProperty(TeleProperties.NLMaxBB, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).NlCashMaxBb);
                Telemetric.SetContextProperty(TeleProperties.LimMaxBB, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).LimCashMaxBb);
                Telemetric.SetContextProperty(TeleProperties.TrnyMaxBuyIn, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).MaxBuyinInCents);
            }

            return true;
        }

        /// <summary>
        /// Unlike LoadAsync, this path has no administrator check and no version or license
        /// requests, and it initializes CommonModule and proto metadata explicitly. The bundled
        /// server is started only when it is not already active for the configured data directory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
         public static void ComponentLoad()
        {
            LogSessions.Enable();
            LogSessions.OnStart();
            new CommonModule().Initialize();

            if (!PgBundledServerHelper.IsServerActive(ConfigDbServer.I.DataDirectory, LogSessions.Database))
            {
                PgBundledServerHelper.StartServer(ConfigDbServer.I.DataDirectory, ConfigDbServer.I.BundledServerConnection.Port);
            }

            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            ModelModule.LoadProtoMetadata();
            new ZenreVexModule().Initialize();
            ZenreVexModule.OverrideMetadata();
        }
    }
}
