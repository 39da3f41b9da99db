using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public abstract partial class SystemStatCellContentViewModel
    {
        /// <summary>
        /// The undo manager is set before the model is loaded, so the font options get it; the
        /// font starts as the default one, which a stored font then replaces.
        /// </summary>
        protected SystemStatCellContentViewModel(SystemStatCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel)
            : base(model, false, parent)
        {
            _undoRedoManger = undoRedoManager;
            _fontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default), x => new FontOptionsViewModel(x), undoRedoManager);
            if (setModel)
                SetModel(model);
        }
    }
}
