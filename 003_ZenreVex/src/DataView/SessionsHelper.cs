using System;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Rules of cash sessions: hands closer to each other than the inactive interval belong to
    /// one session.
    /// </summary>
    public static class SessionsHelper
    {
        public static readonly TimeSpan MaxInactiveIntervalInSession = TimeSpan.FromMinutes(30);
    }
}
