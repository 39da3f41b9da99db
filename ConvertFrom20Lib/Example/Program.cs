using System;
using System.IO;
using Common;
using ConvertFrom2_0Lib;
using ZenreVex.Model;

namespace ConvertFrom20Example
{
    /// <summary>
    /// Converts the filters that version 2.0 saved under a program folder (Config\Filters\*.filter)
    /// into the current model (Config\Filter, in the folders of the 2.0 filter tree) and tells how
    /// many it converted.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1 || !Directory.Exists(args[0]))
            {
                Console.WriteLine("Usage: ConvertFrom20Example <program folder>");
                return 1;
            }

            // The converter works in the current directory, as the program does.
            Environment.CurrentDirectory = Path.GetFullPath(args[0]);

            // ConvertFilters returns nothing; it converts every 2.0 filter file in this folder.
            string oldFilters = Environment.CurrentDirectory + "\\Config\\Filters\\";
            int count = Directory.Exists(oldFilters) ? Directory.GetFiles(oldFilters, "*.filter").Length : 0;

            FilterConverter.ConvertFilters();

            Console.WriteLine($"Converted {count} filter(s) of version 2.0 into {PathsProvider.GetAbsoluteDir<Filter>()}");
            return 0;
        }
    }
}
