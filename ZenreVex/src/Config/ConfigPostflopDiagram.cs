using System;
using System.Windows.Media;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The postflop hand-strength bar: cell heights in the HUD and in popups, and its weak-hands
    /// label.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigPostflopDiagram : SingleFileObject<ConfigPostflopDiagram>
    {
        private static ConfigPostflopDiagram _i;

        public static ConfigPostflopDiagram I => _i ?? (_i = new ConfigPostflopDiagram().Load());

        /// <summary>
        /// Text of a diagram shown with restrictions applied.
        /// </summary>
        public static readonly Brush RestrictedDiagramTextForegound = "#7f7f7f".ToBrush();

        [ProtoMember(1)]
        public double MinHeightPerCellInHud = 12;

        [ProtoMember(2)]
        public double MinHeightPerCellInPopup = 16;

        [ProtoMember(3)]
        public bool ShowWeakHandsPercent = true;

        [ProtoMember(4)]
        public double WeakHandsPercentFontSize = 9;
    }
}
