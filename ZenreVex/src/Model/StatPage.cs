using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// One tab of a popup, or the HUD page of a HUD profile. Its Id also lets a cell open this
    /// page alone as an assigned popup.
    /// </summary>
    [ProtoContract]
    public class StatPage : MultiEntity
    {
        [ProtoMember(1)]
        public List<StatPageItem> StatPageItems = new List<StatPageItem>();

        /// <summary>
        /// The text of the page's tab: its name.
        /// </summary>
        public string Title
        {
            get => Name;
            set => Name = value;
        }

        /// <summary>
        /// A copy that shares nothing with this page.
        /// </summary>
        public StatPage Clone()
        {
            return this.CloneByProto();
        }
    }
}
