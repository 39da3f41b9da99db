/*
 * Stat cell view model for an expression stat. It subscribes to MultiEntitySaved events for
 * ExpressionStat so the cell's shown name follows edits to the stat it points at.
 */
using System;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class ExpressionStatCellContentViewModel : StatCellContentViewModel<ExpressionStat>
    {
        #region Constructors

        public ExpressionStatCellContentViewModel(StatCellContent<ExpressionStat> model, UndoRedoManager undoRedoManager, object parent) : base(model, undoRedoManager, parent)
        {
            // The subscription is made in the constructor, so every instance listens from creation
            // onward.
            EventAggregator.GetEvent<MultiEntitySaved<ExpressionStat>>().Subscribe(OnMultiEntitySaved);
        }

        #endregion

        #region Methods

        private void OnMultiEntitySaved(ExpressionStat model)
        {
            // Only a save of the stat this cell refers to, matched by EntityId, updates the name;
            // the id itself stays the same.
            if (model.Id == EntityId)
            {
                this.Name = model.Name;
            }
        }

        #endregion
    }
}
