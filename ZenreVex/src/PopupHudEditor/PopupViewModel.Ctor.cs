using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class PopupViewModel
    {
        /// <summary>
        /// The tabs have an undo history of their own (adding, removing, pasting tabs); the
        /// background picker writes its colour into Background.
        /// </summary>
        public PopupViewModel(Popup model, object parent) : base(model, false, parent)
        {
            TabsUndoRedoManager = new UndoRedoManager();
            BackgroundColorPicker = new ColorPickerViewModel(model.Background);
            BackgroundColorPicker.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ColorPickerViewModel.SelectedColor))
                    BackgroundPopup(BackgroundColorPicker.SelectedColor);
            };
            InitCommands();
            SetModel(model);
        }
    }
}
