using System.Diagnostics;

namespace Common.Helpers
{
    public static class UrlHelper
    {
        /// <summary>
        /// Opens the address in the user's default browser.
        /// </summary>
        public static void OpenUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
