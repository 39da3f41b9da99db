using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// General settings of the HUD over the poker tables. Members with a default other than zero
    /// are always written (IsRequired), so a value saved as zero or false loads back as saved.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [AutoView]
    [ViewModel(typeof(ConfigHudGeneralViewModel))]
    public class ConfigHudGeneral : SingleFileObject<ConfigHudGeneral>
    {
        private static ConfigHudGeneral _i;

        public static ConfigHudGeneral I => _i ?? (_i = new ConfigHudGeneral().Load());

        /// <summary>
        /// A locked HUD can't be dragged over the table.
        /// </summary>
        [ProtoMember(1)]
        public bool IsHudLocked;

        /// <summary>
        /// Popups don't open from the HUD.
        /// </summary>
        [ProtoMember(2)]
        public bool DisablePopups;

        [ProtoMember(3)]
        public bool HideHudIfFolded;

        [ProtoMember(4)]
        public bool HideHudIfHeroFolded;

        /// <summary>
        /// Uses GapBetweenStatsX and GapBetweenStatsY instead of the tables' own gaps.
        /// </summary>
        [ProtoMember(5)]
        public bool CustomGapBetweenStats;

        [ProtoMember(6, IsRequired = true)]
        public double GapBetweenStatsX = 1;

        [ProtoMember(7, IsRequired = true)]
        public double GapBetweenStatsY = 3;

        /// <summary>
        /// Room kept between the HUD and the edges of the table window.
        /// </summary>
        [ProtoMember(8)]
        public double HudAreaGapX;

        [ProtoMember(9)]
        public double HudAreaGapY;

        /// <summary>
        /// Scales the HUD with the table window, down to MinHudScaleRatio.
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        public bool EnableHudScaling = true;

        [ProtoMember(11, IsRequired = true)]
        public double MinHudScaleRatio = 0.5;

        /// <summary>
        /// Shows the HUD on tables found through hand histories converted from another room.
        /// </summary>
        [ProtoMember(12)]
        public bool EnableHudBasedOnConvertedHh;

        [ProtoMember(13)]
        public bool UpdateHudOnlyOnHerosAction;

        [ProtoMember(14)]
        public bool ShowLastShowdown;
    }
}
