using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Hud;

namespace ZenreVex.Logging
{
    /// <summary>
    /// Reads the title of a PokerStars table window from the client's process once: the title of a
    /// PokerStars table stays the same for as long as the window lives, so the complete title is
    /// kept and served from then on.
    /// </summary>
    public class RemoteTitleHelperPSOnce
    {
        private readonly Dictionary<IntPtr, string> _titles = new Dictionary<IntPtr, string>();
        private readonly TableTitleReader _reader = new TableTitleReader();
        private readonly IVerifyTableTitle _verify = new VerifyTableTitleContains("-");

        /// <summary>The window's complete title; null when the window is gone or its title never got complete.</summary>
        public string GetTitle(IntPtr tableHwnd)
        {
            lock (_titles)
            {
                if (_titles.TryGetValue(tableHwnd, out string known))
                    return known;
            }

            string title = _reader.ReadTitleUntilVerified(() => WinApiHelper.IsWindow(tableHwnd) ? WinApiHelper.GetWindowTitle(tableHwnd) : null, _verify);
            if (title == null || !_verify.Verify(title))
                return null;

            lock (_titles)
                _titles[tableHwnd] = title;
            return title;
        }

        /// <summary>Forgets a closed window, whose handle the system may give to another one.</summary>
        public void Forget(IntPtr tableHwnd)
        {
            lock (_titles)
                _titles.Remove(tableHwnd);
        }
    }
}
