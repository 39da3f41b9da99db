using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public partial class BorderLogical
    {
        public BorderLogical()
        {
            Children = new List<FrameworkElementLogical>();
        }

        /// <summary>
        /// A border around one child (none for a null child).
        /// </summary>
        public BorderLogical(FrameworkElementLogical child) : this()
        {
            if (child != null)
                AddLogicalChild(child);
        }
    }
}
