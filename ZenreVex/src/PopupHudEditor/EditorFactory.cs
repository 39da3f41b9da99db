/*
 * Picks the editor view model for a saved model by its runtime type, and passes on the undo
 * manager and parent that each one needs. Cases are tried from top to bottom, and anything that is
 * not recognised is wrapped unchanged.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Makes the editor's view model of a saved piece of content: of a cell's content, or of what
    /// a page item shows (a table, tabs, a diagram...).
    /// </summary>
    public static class EditorFactory
    {
        /// <summary>
        /// Fixes the parent type to a table cell for the common case of cell content.
        /// </summary>
        public static ViewModelBase GetViewModel(ProtoObject model, UndoRedoManager undoRedoManager, StatsTableCellViewModel parent)
        {
            return GetViewModel<StatsTableCellViewModel>(model, undoRedoManager, parent);
        }

        public static ViewModelBase GetViewModel<TParent>(object model, UndoRedoManager undoRedoManager, TParent parent)
        {
            // The first matching case wins. If one content type derives from another, the more
            // specific case must stay above it, and C# rejects a case that an earlier case already
            // covers.
            switch (model)
            {
                case CashWinRateCellContent cashWinRate:
                    return new CashWinRateContentViewModel(cashWinRate, undoRedoManager, parent);
                case TextCellContent text:
                    return new TextCellContentViewModel(text, undoRedoManager, parent);
                case StatCellContent<Filter> filterStat:
                    return new FilterCellContentViewModel(filterStat, undoRedoManager, parent);
                case StatCellContent<ExpressionStat> expressionStat:
                    return new ExpressionStatCellContentViewModel(expressionStat, undoRedoManager, parent);
                case BadgeCellContent badge:
                    // Badge content is built with setModel true and gets no undo manager.
                    return new BadgeCellContentViewModel(badge, true, parent);
                case HandsCounterCellContent handsCounter:
                    return new HandsCounterCellContentViewModel(handsCounter, undoRedoManager, parent);
                case EffStacksizeVsHeroCellContent effStacksizeVsHero:
                    return new EffStacksizeVsHeroCellContentViewModel(effStacksizeVsHero, undoRedoManager, parent);
                case EffStacksizeCellContent effStacksize:
                    return new EffStacksizeCellContentViewModel(effStacksize, undoRedoManager, parent);
                case StacksizeCellContent stacksize:
                    return new StacksizeCellContentViewModel(stacksize, undoRedoManager, parent);
                case PostflopDiagramCellContent diagram:
                    // The parent is passed on as a table cell, so a parent of any other type
                    // arrives as null.
                    return new PostflopDiagramCellContentViewModel(diagram, parent as StatsTableCellViewModel, undoRedoManager, true);
                case StatsTable table:
                    // A table always gets an undo manager, and a fresh one is made when none is
                    // given.
                    return new StatsTableViewModel(table, undoRedoManager ?? new UndoRedoManager(), parent);
                case Popup popup:
                    return new PopupViewModel(popup, parent);
                default:
                    // A null model matches no case and arrives here as null; a model that is not a
                    // ProtoObject makes this cast throw.
                    return new UnchangedContentViewModel((ProtoObject)model, parent);
            }
        }
    }
}
