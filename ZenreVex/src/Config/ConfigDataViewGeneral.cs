using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// How stat values are shown in the HUD and popups: decimals, small samples, opportunities and
    /// badges. Members with a default other than zero are always written (IsRequired), so a value
    /// saved as zero or false loads back as saved.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [AutoView]
    [ViewModel(typeof(ConfigDataViewGeneralViewModel))]
    public class ConfigDataViewGeneral : SingleFileObject<ConfigDataViewGeneral>
    {
        private static ConfigDataViewGeneral _i;

        public static ConfigDataViewGeneral I => _i ?? (_i = new ConfigDataViewGeneral().Load());

        /// <summary>
        /// Values up to this one are shown with one decimal, larger ones rounded.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double MaxValueToDisplayOneDecimal = 10;

        /// <summary>
        /// Shows 100% as 99, so the value keeps two digits.
        /// </summary>
        [ProtoMember(2)]
        public bool Display99InsteadOf100;

        [ProtoMember(10)]
        public bool DisplayDecimalOnlyForNonStandartStats;

        [ProtoMember(3, IsRequired = true)]
        public double OppsFontSize = 8;

        [ProtoMember(4, IsRequired = true)]
        public string OppsForegroundBrush = "Gray";

        /// <summary>
        /// Opportunities are shown beside a stat while they are no more than this.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public int MaxOppsToShowOpps = 100;

        /// <summary>
        /// Opacity of a stat with fewer opportunities than MaxOppsToEnableStatOpacity.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public double StatOpacityInCaseOfSmallSample = 0.5;

        [ProtoMember(7, IsRequired = true)]
        public int MaxOppsToEnableStatOpacity = 10;

        /// <summary>
        /// Opportunities are shown in brackets after the value.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        public bool IsOpportunitiesInScopes = true;

        /// <summary>
        /// Width and height of an image badge.
        /// </summary>
        [ProtoMember(9, IsRequired = true)]
        public double BadgesSize = 16;
    }
}
