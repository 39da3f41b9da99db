using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public partial class PopupWindowLogical
    {
        /// <summary>
        /// The window of one popup: its content is the child.
        /// </summary>
        public PopupWindowLogical(FrameworkElementLogical child)
        {
            Children = new List<FrameworkElementLogical>();
            AddLogicalChild(child);
        }
    }
}
