using System;
using Common;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// How the descriptions of filters and display options are written: the fonts of their parts
    /// and the indent of their detail lines.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigFilterDescription : SingleFileObject<ConfigFilterDescription>
    {
        private static ConfigFilterDescription _i;

        public static ConfigFilterDescription I => _i ?? (_i = new ConfigFilterDescription().Load());

        /// <summary>
        /// Font sizes step down from 14 for the header to 11 for the footnote, while the player's
        /// and the villains' actions share size and weight and differ only in colour.
        /// </summary>
        [ProtoMember(1)]
        public FontOptions Header1 = new FontOptions { FontSize = 14, Foreground = "White", IsBold = true };

        [ProtoMember(2)]
        public FontOptions PlayersActionFont = new FontOptions { FontSize = 13, Foreground = "LightGreen", IsBold = true };

        [ProtoMember(3)]
        public FontOptions VillainsActionFont = new FontOptions { FontSize = 13, Foreground = "LightSalmon", IsBold = true };

        /// <summary>
        /// DetailsFont and DisplayOptionsFont have equal defaults but are separate objects, so each
        /// can be changed alone.
        /// </summary>
        [ProtoMember(4)]
        public FontOptions DetailsFont = new FontOptions { FontSize = 12, Foreground = "LightGray" };

        [ProtoMember(5)]
        public FontOptions FootnoteFont = new FontOptions { FontSize = 11, Foreground = "Gray" };

        [ProtoMember(6)]
        public FontOptions DisplayOptionsFont = new FontOptions { FontSize = 12, Foreground = "LightGray" };

        [ProtoMember(7)]
        public string Indent = "    ";
    }
}
