using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// What the popup and HUD editor remembers between its openings: the profiles last chosen, the
    /// widths of its side panels and the hand history shown by the HUD preview.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigPopupHudEditor : SingleFileObject<ConfigPopupHudEditor>
    {
        private static ConfigPopupHudEditor _i;

        public static ConfigPopupHudEditor I => _i ?? (_i = new ConfigPopupHudEditor().Load());

        [ProtoMember(1)]
        public int LastSelectedHudProfileId;

        [ProtoMember(2)]
        public int LastSelectedPopupProfileId;

        /// <summary>
        /// NaN: the panel sizes to its content.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public double FiltersTreeWidth = double.NaN;

        [ProtoMember(4, IsRequired = true)]
        public double PropertiesPanelWidth = double.NaN;

        /// <summary>
        /// A hand history pasted by the user for the HUD preview; empty: a hand from the
        /// database.
        /// </summary>
        [ProtoMember(5)]
        public string PreviewedHandHistory;
    }
}
