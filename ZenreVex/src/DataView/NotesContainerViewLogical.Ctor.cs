using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class NotesContainerViewLogical
    {
        /// <summary>
        /// The notes of the container's note group, indented by refIndent.
        /// </summary>
        public NotesContainerViewLogical(NotesContainer container, StatisticsViewData data, StatisticsViewContext parameters, double refIndent)
        {
            this.container = container;
            this.data = data;
            this.parameters = parameters;
            this.refIndent = refIndent;
        }
    }
}
