/*
 * Holds one seat and whether it is checked. Every set of IsSelected raises the change and then
 * calls the owner's callback, even when the value stays the same. The owning dialog uses that
 * callback to refresh its description.
 */
using System;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// One seat of a PositionsDialogViewModel.
    /// </summary>
    public class PositionItemViewModel : ObservableObject
    {
        private readonly Action changed;
        private bool isSelected;

        public PositionItemViewModel(Positions position, bool isSelected, Action changed)
        {
            Position = position;
            // The field is set directly, so building an item neither raises a change nor calls
            // back.
            this.isSelected = isSelected;
            this.changed = changed;
        }

        public Positions Position { get; }

        public string Title => Position.ToString();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
                changed?.Invoke();
            }
        }
    }
}
