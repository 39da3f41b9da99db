/*
 * Carries the operator chosen for a hand strength card between model and view: SetModel copies it
 * in, GetModel writes it back, and each property setter raises a change notification so bindings
 * refresh.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Common;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardOperatorViewModel : ViewModelBase<HandStrengthCardOperator>, ISelectable
    {
        private readonly UndoRedoManager _undoRedoManager;
        private HandStrengthOperators _selectedOperator;
        private List<HandStrengthOperators> _availableOperators;
        private bool _isSelected;

        public override void SetModel(HandStrengthCardOperator model)
        {
            SelectedOperator = model.Operator;
        }

        /// <summary>
        /// Mutates the passed model in place and returns that same instance, not a copy.
        /// </summary>
        public override HandStrengthCardOperator GetModel(HandStrengthCardOperator model)
        {
            model.Operator = SelectedOperator;
            return model;
        }

        public HandStrengthOperators SelectedOperator
        {
            get => _selectedOperator;
            set
            {
                // The notification is raised on every assignment, even when the value is
                // unchanged.
                _selectedOperator = value;
                RaisePropertyChanged("SelectedOperator");
            }
        }

        public List<HandStrengthOperators> AvailableOperators
        {
            get => _availableOperators;
            set
            {
                _availableOperators = value;
                RaisePropertyChanged("AvailableOperators");
            }
        }

        /// <summary>
        /// Selection state exposed for ISelectable; this setter only stores and announces it.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
