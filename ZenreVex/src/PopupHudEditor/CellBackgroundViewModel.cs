/*
 * Edits the background colour string of a cell. SetModel copies it in, the Background setter
 * raises the change for the view, and GetModel writes it back into the model it is given and
 * returns that same instance.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Edits a cell's background colour.
    /// </summary>
    public class CellBackgroundViewModel : ViewModelBase<CellBackground>
    {
        private string _background;

        public CellBackgroundViewModel(CellBackground model) : base(model)
        {
        }

        public string Background
        {
            get => _background;
            set
            {
                _background = value;
                RaisePropertyChanged(nameof(Background));
            }
        }

        public override void SetModel(CellBackground model)
        {
            Background = model.Background;
        }

        public override CellBackground GetModel(CellBackground model)
        {
            model.Background = Background;
            return model;
        }
    }
}
