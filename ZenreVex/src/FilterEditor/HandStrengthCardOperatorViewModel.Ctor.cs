using System;
using System.Linq;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardOperatorViewModel
    {
        public HandStrengthCardOperatorViewModel(HandStrengthCardOperator model, UndoRedoManager undoRedoManager) : base(model, false, null)
        {
            _undoRedoManager = undoRedoManager;
            AvailableOperators = Enum.GetValues(typeof(HandStrengthOperators)).Cast<HandStrengthOperators>().ToList();
            SetModel(model);
        }
    }
}
