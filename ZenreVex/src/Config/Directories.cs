/*
 * Derives nested folder paths from Root, which starts as the process working directory when the
 * class is first used.
 */
using System;

namespace ZenreVex.Config
{
    public class Directories
    {
        /// <summary>
        /// Public and writable; Config and Images are rebuilt from it on every read.
        /// </summary>
        public static string Root;

        public static string Config
        {
            get { return Root + "\\Config"; }
        }

        public static string Images
        {
            get { return Config + @"\Images"; }
        }

        static Directories()
        {
            Root = System.Environment.CurrentDirectory;
        }
    }
}
