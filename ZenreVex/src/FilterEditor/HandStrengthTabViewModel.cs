/*
 * Presents a filter's hand-strength card as a selectable tab, wrapping it in an expression panel
 * view model that shares the tab's undo/redo manager. SetModel builds the panel from the filter,
 * GetModel writes the panel's card back, and IsDefault reads the panel, so SetModel must run
 * before the other two. Turning IsSelected on raises Selected with this tab.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Xml.Serialization;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthTabViewModel : ViewModelBase<Filter>, ISelectable, IUndoRedoScope
    {
        private UndoRedoManager undoRedoManager;

        public UndoRedoManager UndoRedoManager
        {
            get
            {
                return undoRedoManager;
            }
            set
            {
                this.undoRedoManager = value;
            }
        }

        private Action<HandStrengthTabViewModel> selected;

        public event Action<HandStrengthTabViewModel> Selected
        {
            // Lock-free add: combine with a snapshot and swap it in only if the field still holds
            // that snapshot, retrying when another thread changed it in between.
            add
            {
                Action<HandStrengthTabViewModel> action2;
                Action<HandStrengthTabViewModel> selected = this.selected;
                do
                {
                    action2 = selected;
                    Action<HandStrengthTabViewModel> value2 = (Action<HandStrengthTabViewModel>)Delegate.Combine(action2, value);
                    selected = System.Threading.Interlocked.CompareExchange<Action<HandStrengthTabViewModel>>(ref this.selected, value2, action2);
                }
                while (selected != action2);
            }
            // Same retry loop as add, removing the handler instead.
            remove
            {
                Action<HandStrengthTabViewModel> action2;
                Action<HandStrengthTabViewModel> selected = this.selected;
                do
                {
                    action2 = selected;
                    Action<HandStrengthTabViewModel> value2 = (Action<HandStrengthTabViewModel>)Delegate.Remove(action2, value);
                    selected = System.Threading.Interlocked.CompareExchange<Action<HandStrengthTabViewModel>>(ref this.selected, value2, action2);
                }
                while (selected != action2);
            }
        }

        /// <summary>
        /// The UndoRedoManager is passed to the new panel here, so it has to be assigned before
        /// this call; a missing card is replaced by a fresh HandStrengthCard.
        /// </summary>
        public override void SetModel(Filter model)
        {
            this.ExpressionPanelPanel = model.HandStregth.Card != null
              ? new HandStrengthExpressionPanelViewModel(model.HandStregth.Card, this.UndoRedoManager, true, null)
              : new HandStrengthExpressionPanelViewModel(new HandStrengthCard(), this.UndoRedoManager, true, null);
        }

        public override Filter GetModel(Filter model)
        {
            HandStrengthCard model2 = this.ExpressionPanelPanel.GetModel();
            HandStrengthCard card;
            // A null or empty card from the panel is stored as a fresh HandStrengthCard, so the
            // filter never holds null; the passed model is changed in place and returned.
            if (model2 != null)
            {
                if (model2.IsEmpty)
                {
                    card = new HandStrengthCard();
                }
                else
                {
                    card = model2;
                }
            }
            else
            {
                card = new HandStrengthCard();
            }
            model.HandStregth.Card = card;
            return model;
        }

        private bool isSelected;

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // Selected fires only on a change to true; setting false or the same value does
                // not raise it.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    if (value)
                    {
                        this.selected(this);
                    }
                }
                // PropertyChanged is raised on every set, even when the value is unchanged.
                base.RaisePropertyChanged("IsSelected");
            }
        }

        public bool IsDefault
        {
            get
            {
                return this.ExpressionPanelPanel.IsDefault;
            }
        }

        private HandStrengthExpressionPanelViewModel expressionPanelPanel;

        public HandStrengthExpressionPanelViewModel ExpressionPanelPanel
        {
            get
            {
                return this.expressionPanelPanel;
            }
            set
            {
                this.expressionPanelPanel = value;
                this.RaisePropertyChanged("ExpressionPanelPanel");
            }
        }

    }
}
