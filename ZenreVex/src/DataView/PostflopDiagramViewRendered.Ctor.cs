using Common;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramViewRendered
    {
        /// <param name="logicalView">The PostflopDiagramViewLogical whose cells are drawn.</param>
        /// <param name="brushCache">Brushes shared by the bars.</param>
        public PostflopDiagramViewRendered(FrameworkElementLogical logicalView, BrushCache brushCache)
        {
            this.logicalView = (PostflopDiagramViewLogical)logicalView;
            this.brushCache = brushCache;
        }
    }
}
