using System;
using System.IO;
using Common;
using ZenreVex.Config;

namespace ZenreVex
{
    /// <summary>
    /// Runs each update of the user's files once: a file named after the update in Config\Updates
    /// records that it has run. An update that fails is not recorded and runs again at the next
    /// start.
    /// </summary>
    public static class UpdateFirstRunner
    {
        public static void Run(IFirstRunUpdate update)
        {
            string directory = Directories.Config + "\\Updates";
            string marker = directory + "\\" + update.GetType().Name;
            if (File.Exists(marker))
                return;

            update.Run();

            DirectoryHelper.CreateIfNotExists(directory);
            File.WriteAllText(marker, DateTime.Now.ToString("O"));
        }
    }

    /// <summary>
    /// Brings the files that an earlier version left up to the version that brings the update.
    /// </summary>
    public interface IFirstRunUpdate
    {
        void Run();
    }
}
