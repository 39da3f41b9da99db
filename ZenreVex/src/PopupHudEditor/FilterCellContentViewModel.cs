/*
 * Stat cell view model for a filter. It exposes the inherited EntityId as FilterId so the cell can
 * be used wherever an IFilterContainer is expected.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class FilterCellContentViewModel : StatCellContentViewModel<Filter>, IFilterContainer
    {
        #region Constructors

        public FilterCellContentViewModel(StatCellContent<Filter> model, UndoRedoManager undoRedoManager, object parent) : base(model, undoRedoManager, parent)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// FilterId stores no value of its own; reads and writes go to EntityId, so both names
        /// always show the same id.
        /// </summary>
        public int FilterId
        {
            get => EntityId;
            set => EntityId = value;
        }

        #endregion
    }
}
