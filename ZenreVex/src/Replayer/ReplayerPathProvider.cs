/*
 * Builds paths to replayer theme assets: a themes root under the config directory, and fragments
 * to append to a theme folder, each starting with a backslash.
 */
namespace ZenreVex.Replayer
{
    public class ReplayerPathProvider
    {
        public static string ThemesDir = ZenreVex.Config.Directories.Config + "\\Replayer\\Themes";

        public static string BackgroundRelativePath = "\\Background.png";
        public static string TableRelativePath = "\\Table.png";
        public static string TableForegroundRelativePath = "\\TableForeground.png";
        public static string PlayerSeatRelativePath = "\\Seat.png";
        public static string BorderRelativePath = "\\border.png";
        public static string ChipsRelativeDir = "\\chips";

        public static string ReplayerProfileRelativePath = "\\ReplayerProfile.cg";

        /// <summary>
        /// Unlike the other fragments, this name has no leading backslash, so joining it needs a
        /// separator.
        /// </summary>
        public static string ChipFileName = "d.png";
    }
}
