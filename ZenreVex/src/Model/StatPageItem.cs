using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// One element placed on a stat page or in the HUD: a stats table, a diagram, a hands or notes
    /// list, within Bounds and under its display conditions.
    /// </summary>
    [ProtoContract]
    public class StatPageItem : ProtoObject, IHasFiltersToImport, IHasDisplayFilters
    {
        /// <summary>
        /// Bounds are saved as four numbers; NaN width or height means the size follows the
        /// content.
        /// </summary>
        [ProtoMember(1)]
        private double x;

        [ProtoMember(2)]
        private double y;

        [ProtoMember(3)]
        private double width;

        [ProtoMember(4)]
        private double height;

        [ProtoMember(5)]
        public ProtoObject Content;

        /// <summary>
        /// Null means the item is shown always; default options are stored as null.
        /// </summary>
        [ProtoMember(6)]
        public DisplayOptions DisplayOptions;

        [ProtoMember(7)]
        public BorderOptions Border;

        [ProtoMember(8)]
        public bool IsDisplayOptionsHidden;

        public Rect Bounds
        {
            get => width < 0 || height < 0 ? Rect.Empty : new Rect(x, y, width, height);
            set
            {
                x = value.X;
                y = value.Y;
                width = value.Width;
                height = value.Height;
            }
        }

        public DisplayOptions GetOrCreateDisplayOptions()
        {
            return DisplayOptions ?? (DisplayOptions = new DisplayOptions());
        }

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            IEnumerable<int> contentFilters = (Content as IHasFiltersToImport)?.GetFiltersToImport(includeAssignedPopups) ?? Enumerable.Empty<int>();
            IEnumerable<int> optionsFilters = DisplayOptions?.GetFiltersToImport(includeAssignedPopups) ?? Enumerable.Empty<int>();
            return contentFilters.Concat(optionsFilters);
        }

        public IEnumerable<int> GetDisplayFiltersIds()
        {
            IEnumerable<int> contentFilters = (Content as IHasDisplayFilters)?.GetDisplayFiltersIds() ?? Enumerable.Empty<int>();
            IEnumerable<int> optionsFilters = DisplayOptions?.GetDisplayFiltersIds() ?? Enumerable.Empty<int>();
            return contentFilters.Concat(optionsFilters);
        }
    }
}
