using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using ProtoBuf;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The layout of a replayer theme: where the board, the pot and the seats go and how big cards
    /// and chips are, each in parts of the replayer's size, so the table scales with the window.
    /// Saved in the theme's folder (ReplayerProfile.cg) beside its images; the chip values come from
    /// the image files in the theme's chips folder ("25d.png" is the chip of 25).
    /// </summary>
    [ProtoContract]
    public class ReplayerProfile
    {
        [ProtoMember(1)] public double BoardCardWidth = 0.055;
        [ProtoMember(2)] public double BoardLeft = 0.345;
        [ProtoMember(3)] public double BoardTop = 0.42;
        [ProtoMember(4)] public double PotLeft = 0.46;
        [ProtoMember(5)] public double PotTop = 0.35;
        [ProtoMember(6)] public double PotChipsLeft = 0.47;
        [ProtoMember(7)] public double PotChipsTop = 0.6;
        [ProtoMember(8)] public double ChipWidth = 0.022;
        [ProtoMember(9)] public double ColorMarkerWidth = 0.012;
        [ProtoMember(10)] public int MaxChipHeapsInPot = 6;
        [ProtoMember(11)] public int MaxChipHeapsInBet = 3;
        [ProtoMember(12)] public int MaxChipsInHeap = 10;
        [ProtoMember(13)] public double SeatWidth = 0.15;
        [ProtoMember(14)] public double SeatHeight = 0.09;
        [ProtoMember(15)] public double SeatCardWidth = 0.045;

        /// <summary>The theme's folder, where its images are.</summary>
        public string ThemeDir;

        /// <summary>The chips of the theme, by value.</summary>
        public List<ReplayerChip> Chips = new List<ReplayerChip>();

        public Point BoardTopLeftCorner => new Point(BoardLeft, BoardTop);
        public Point PotTopLeftCorner => new Point(PotLeft, PotTop);
        public Point PotChipsStartPoint => new Point(PotChipsLeft, PotChipsTop);

        public string TableImagePath => ThemeDir + ReplayerPathProvider.TableRelativePath;
        public string BackgroundImagePath => ThemeDir + ReplayerPathProvider.BackgroundRelativePath;
        public string TableForegroundImagePath => ThemeDir + ReplayerPathProvider.TableForegroundRelativePath;
        public string SeatImagePath => ThemeDir + ReplayerPathProvider.PlayerSeatRelativePath;

        /// <summary>The theme of the replayer: the first folder in the themes folder; null when there is none.</summary>
        public static string GetThemeDir()
        {
            return Directory.Exists(ReplayerPathProvider.ThemesDir)
                ? Directory.GetDirectories(ReplayerPathProvider.ThemesDir).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).FirstOrDefault()
                : null;
        }

        /// <summary>
        /// The theme's profile, with the layout above for a theme that has none saved; its chips
        /// read from the theme's chips folder.
        /// </summary>
        public static ReplayerProfile Load(string themeDir)
        {
            string path = themeDir + ReplayerPathProvider.ReplayerProfileRelativePath;
            ReplayerProfile profile = File.Exists(path) ? ProtoHelper.Deserialize<ReplayerProfile>(File.ReadAllBytes(path)) : new ReplayerProfile();
            profile.ThemeDir = themeDir;
            profile.Chips = ReadChips(themeDir + ReplayerPathProvider.ChipsRelativeDir);
            return profile;
        }

        /// <summary>Chips named "&lt;value&gt;" + ChipFileName; other files are not chips.</summary>
        public static List<ReplayerChip> ReadChips(string chipsDir)
        {
            if (!Directory.Exists(chipsDir))
                return new List<ReplayerChip>();

            var chips = new List<ReplayerChip>();
            foreach (string file in Directory.GetFiles(chipsDir))
            {
                string name = Path.GetFileName(file);
                if (!name.EndsWith(ReplayerPathProvider.ChipFileName, StringComparison.OrdinalIgnoreCase))
                    continue;
                string value = name.Substring(0, name.Length - ReplayerPathProvider.ChipFileName.Length);
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double chipValue) && chipValue > 0)
                    chips.Add(new ReplayerChip { Value = chipValue, FileName = file });
            }
            return chips.OrderBy(x => x.Value).ToList();
        }
    }
}
