using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Frees at once what closed windows and left tabs leave behind (their views hold many
    /// elements), and logs how much memory that gave back.
    /// </summary>
    public static class GCHelper
    {
        public static void CollectAndLog()
        {
            long before = GC.GetTotalMemory(false);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            long after = GC.GetTotalMemory(false);
            LogSessions.Main.LogMessage($"Memory collected: {(before - after) / 1024} KB, in use {after / 1024} KB");
        }
    }
}
