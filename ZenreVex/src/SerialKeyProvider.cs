using System.IO;
using ZenreVex.Config;

namespace ZenreVex
{
    /// <summary>
    /// The serial key the user got with his purchase, kept in the file Config\SerialKey.txt; null
    /// while he has none, and the program then asks the server for his trial instead.
    /// </summary>
    public static class SerialKeyProvider
    {
        public static string SerialKey
        {
            get
            {
                string path = Directories.Config + "\\SerialKey.txt";
                if (!File.Exists(path))
                    return null;

                string serialKey = File.ReadAllText(path).Trim();
                return serialKey.Length == 0 ? null : serialKey;
            }
        }
    }
}
