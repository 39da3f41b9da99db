using System.Windows;

namespace Common.Helpers
{
    public static class ClipboardHelper
    {
        /// <summary>
        /// Puts the text on the clipboard, where it stays after the program exits.
        /// </summary>
        public static void Copy(string text)
        {
            Clipboard.SetDataObject(text, true);
        }
    }
}
