using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// What the filter editor remembers between its openings: the width of its action details
    /// panel and of its window.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigFilterEditorWindow : SingleFileObject<ConfigFilterEditorWindow>
    {
        private static ConfigFilterEditorWindow _i;

        public static ConfigFilterEditorWindow I => _i ?? (_i = new ConfigFilterEditorWindow().Load());

        /// <summary>
        /// NaN: the panel sizes to its content.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double ActionDetailsPanelWidth = double.NaN;
    }
}
