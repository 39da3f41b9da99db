using System;
using Common;
using ProtoBuf;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// How players' notes are shown: fonts and colours of the note text and date, the background,
    /// the separator between notes and the marker of a stat that has notes. Colours are names or
    /// #codes.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigNotesViewModel))]
    public class ConfigNotes : SingleFileObject<ConfigNotes>
    {
        private static ConfigNotes _i;

        public static ConfigNotes I => _i ?? (_i = new ConfigNotes().Load());

        [ProtoMember(1, IsRequired = true)]
        public double NotesFontSize = 12;

        [ProtoMember(2, IsRequired = true)]
        public string NotesForeground = "White";

        [ProtoMember(3, IsRequired = true)]
        public double DateFontSize = 10;

        [ProtoMember(4, IsRequired = true)]
        public string DateForeground = "Gray";

        [ProtoMember(5, IsRequired = true)]
        public string Background = "#FF2D2D30";

        [ProtoMember(6, IsRequired = true)]
        public string SeparatorBrush = "#FF505050";

        [ProtoMember(7, IsRequired = true)]
        public string StatNoteMarkerBrush = "Orange";
    }
}
