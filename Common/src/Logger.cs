using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// The log of code that has no session of its own: a session "Common" of the program's log,
    /// without telemetry.
    /// </summary>
    public static class Logger
    {
        public static SessionAdvanced Main { get; } = new SessionAdvanced(SiAuto.Si, "Common", null);
    }
}
