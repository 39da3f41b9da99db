using System;
using System.Collections.Generic;
using Gurock.SmartInspect;
using Microsoft.ApplicationInsights;

namespace Common
{
    /// <summary>
    /// A log session that also reports its exceptions to telemetry (when it has a client), and can
    /// log an error only the first time it happens, so a fault repeated per hand or per frame is
    /// written once.
    /// </summary>
    public class SessionAdvanced : Session
    {
        private readonly TelemetryClient _telemetry;
        private readonly HashSet<string> _loggedKeys = new HashSet<string>();

        public SessionAdvanced(SmartInspect si, string name, TelemetryClient telemetry) : base(si, name)
        {
            _telemetry = telemetry;
        }

        public new void LogException(string title, Exception e)
        {
            base.LogException(title, e);
            TrackException(title, e);
        }

        /// <summary>
        /// Logs the error at the given level unless an entry with the same key (the title when no
        /// key is given) was logged before by this session.
        /// </summary>
        public void LogErrorUnqiue(string title, string key = null, Level level = Level.Error)
        {
            if (IsFirstTime(key ?? title))
                Send(level, title);
        }

        /// <summary>
        /// Logs and reports the exception unless one with the same key (the title when no key is
        /// given) was logged before by this session.
        /// </summary>
        public void LogExceptionUnique(string title, Exception e, string key = null, Level level = Level.Error)
        {
            if (!IsFirstTime(key ?? title))
                return;

            Send(level, $"{title}: {e?.GetType().Name}: {e?.Message}", e?.ToString());
            TrackException(title, e);
        }

        public void LogObjectValue(string name, object value)
        {
            Send(Level.Message, $"{name} = {value?.ToString() ?? "null"}");
        }

        private bool IsFirstTime(string key)
        {
            lock (_loggedKeys)
                return _loggedKeys.Add(key ?? string.Empty);
        }

        private void TrackException(string title, Exception e)
        {
            if (_telemetry == null || e == null)
                return;

            _telemetry.TrackException(e, new Dictionary<string, string> { { "Session", Name }, { "Title", title } });
        }
    }
}
