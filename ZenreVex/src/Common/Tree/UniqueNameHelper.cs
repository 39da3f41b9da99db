using System.Collections.Generic;

namespace ZenreVex.Common
{
    public static class UniqueNameHelper
    {
        /// <summary>
        /// The name itself when no existing name equals it, else the name with the first free
        /// number: "new folder (2)", "new folder (3)"...
        /// </summary>
        public static string CreateNewName(string name, List<string> existingNames)
        {
            if (!existingNames.Contains(name))
                return name;

            int number = 2;
            while (existingNames.Contains(name + " (" + number + ")"))
                number++;

            return name + " (" + number + ")";
        }
    }
}
