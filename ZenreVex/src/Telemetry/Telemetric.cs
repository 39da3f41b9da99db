/*
 * Holds one shared Application Insights client, configured once in the static constructor with
 * session, user, version and device context, and offers helpers to set context properties and
 * track events. The constructor also subscribes to application closing, which sends a final event
 * and flushes, and to manual import start. TrackEvent takes alternating metric name and value
 * arguments that ToMetrics pairs into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Common.CompositeEvents;
using static Common.Workflow;
using ZenreVex.Hud;
using ZenreVex.Import;
using Microsoft.ApplicationInsights;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Telemetry {
    public class Telemetric {
        public static TelemetryClient Main;
        /// <summary>
        /// Event names already sent through TrackEventOnce during this process.
        /// </summary>
        public static HashSet<string> TrackedOneTimeEvents;

        static Telemetric() {
            TrackedOneTimeEvents = new HashSet<string>();
            Main = new TelemetryClient { InstrumentationKey = "00000000-0000-0000-0000-000000000000" };
            // A new id each time the process starts, so each run is a separate session.
            Main.Context.Session.Id = Guid.NewGuid().ToString();
            // User and account ids are both set to the machine fingerprint.
            Main.Context.User.Id = new FingerPrintProvider().GetFingerPrint();
            Main.Context.User.AccountId = Main.Context.User.Id;
            Main.Context.Component.Version = VersionProvider.VersionString.ToString();
            Main.Context.Device.Language = CultureInfo.InstalledUICulture.Name;
            Main.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
            Main.Context.Device.ScreenResolution = SystemParameters.PrimaryScreenWidth + "x" + SystemParameters.PrimaryScreenHeight;
            SetContextProperty(TeleProperties.FingerPrint, new FingerPrintProvider().GetFingerPrint());

            ((CompositePresentationEvent<object>)EventAggregator.GetEvent<ApplicationClosing>()).Subscribe(x => {
                Main.TrackEvent(TeleEvents.ApplicationClosing, HudTelemetry.GetProperties());
                // Flush sends buffered telemetry right away, so the closing event goes out before
                // the process exits.
                Main.Flush();
            });
            EventAggregator.GetEvent<ManualImportStarted>().Subscribe(x => Main.TrackEvent(TeleEvents.ImportStarted));
        }

        public static TelemetryClient SetContextProperty(string property, object value) {
            // Overwrites any earlier value under the same key; value must be non-null because
            // ToString is called on it.
            Main.Context.Properties[property] = value.ToString();
            return Main;
        }

        public static TelemetryClient TrackEvent(string eventName, params object[] metrics) {
            // Properties are always null here; only metrics are attached.
            Main.TrackEvent(eventName, null, ToMetrics(metrics));
            return Main;
        }

        public static void TrackEventOnce(string eventName, Dictionary<string, string> properties = null, Dictionary<string, double> metrics = null) {
            // Deduplicates by name alone, so a later call with other properties or metrics is
            // ignored.
            if (!TrackedOneTimeEvents.Contains(eventName)) {
                TrackedOneTimeEvents.Add(eventName);
                Main.TrackEvent(eventName, properties, metrics);
            }
        }

        private static Dictionary<string, double> ToMetrics(object[] metrics) {
            if (metrics == null || metrics.Length == 0)
                return null;

            var result = new Dictionary<string, double>();
            // Arguments must come as name, value pairs: (TotalHands, 500, HandsPerSecond, 12.5)
            // gives {"Total hands": 500, "Hands per second": 12.5}; an odd count throws
            // IndexOutOfRangeException and a repeated name throws ArgumentException.
            for (int i = 0; i < metrics.Length; i += 2)
                result.Add((string)metrics[i], Convert.ToDouble(metrics[i + 1], CultureInfo.InvariantCulture));

            return result;
        }
    }
}
