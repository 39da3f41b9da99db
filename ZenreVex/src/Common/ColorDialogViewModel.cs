/*
 * Holds one selected color string for a dialog and raises SelectedColorChanged only when that
 * string actually changes. SetModel and GetModel map the model straight to and from SelectedColor,
 * so the model read back is the view model's current selection.
 */
using System;
using Common;

namespace ZenreVex.Common
{
    public class ColorDialogViewModel : ViewModelBase<string>
    {
        #region Events

        public event EventHandler<SingleValueEventArgs<string>> SelectedColorChanged;

        #endregion

        #region Fields

        private string m_selectedColor;

        #endregion
        
        #region Constructor
        
        public ColorDialogViewModel(string model) : base(model, true, null)
        {
            // An empty handler keeps SelectedColorChanged non-null; the setter checks for null all
            // the same, as the base constructor shows the model before this line runs.
            SelectedColorChanged = (sender, args) =>
            {
            };
        }

        #endregion
        
        #region Methods

        public override void SetModel(string model)
        {
            SelectedColor = model;
        }

        /// <summary>
        /// The argument is ignored; the result is whatever SelectedColor holds at the time of the
        /// call.
        /// </summary>
        public override string GetModel(string model)
        {
            return SelectedColor;
        }

        #endregion
        
        #region Properties

        public string SelectedColor
        {
            get => m_selectedColor;

            set
            {
                // Strings compare by value here, so assigning an equal string raises no
                // SelectedColorChanged, while PropertyChanged below is raised on every assignment.
                var hasChanged = m_selectedColor != value;
                m_selectedColor = value;

                if (hasChanged)
                {
                    SelectedColorChanged?.Invoke(this, new SingleValueEventArgs<string>(value));
                }

                RaisePropertyChanged(nameof(SelectedColor));
            }
        }

        #endregion
    }
}
