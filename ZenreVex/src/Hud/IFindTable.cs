using System;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Finds the poker client's window of the table a hand was played at.
    /// </summary>
    public interface IFindTable
    {
        /// <summary>The table window's handle, or IntPtr.Zero when no open window matches.</summary>
        IntPtr FindTable(Hand hand);
    }
}
