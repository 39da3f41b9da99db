using System.Linq;
using System.Windows;

namespace ZenreVex.Common
{
    public static class AppWindowsHelper
    {
        /// <summary>
        /// Closes the program's open windows of the type, so only a new one stays.
        /// </summary>
        public static void CloseWindowsOfType<T>() where T : Window
        {
            foreach (T window in Application.Current.Windows.OfType<T>().ToList())
                window.Close();
        }
    }
}
