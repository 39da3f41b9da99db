using System;
using System.Globalization;

namespace ClientServerCommon
{
    /// <summary>
    /// The four parts of a program version, as in "5.2.6.0".
    /// </summary>
    public class ClientVersionInfo
    {
        public int Main;
        public int Major;
        public int Minor;
        public int Fix;

        /// <summary>
        /// Missing trailing parts are 0; a part that is not a number throws FormatException.
        /// </summary>
        public static ClientVersionInfo Parse(string versionString)
        {
            if (versionString == null)
            {
                throw new ArgumentNullException(nameof(versionString));
            }

            var parts = versionString.Trim().Split('.');
            if (parts.Length > 4)
            {
                throw new FormatException($"'{versionString}' is not a version of at most four parts");
            }

            var numbers = new int[4];
            for (var i = 0; i < parts.Length; i++)
            {
                numbers[i] = int.Parse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture);
            }

            return new ClientVersionInfo
            {
                Main = numbers[0],
                Major = numbers[1],
                Minor = numbers[2],
                Fix = numbers[3]
            };
        }
    }
}
