using Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits one game type option: its name and the game type it stands for. Its parent is the
    /// list of options it belongs to.
    /// </summary>
    public class GameTypeOptionViewModel : ViewModelBase<GameTypeOption>
    {
        private string _name;
        private GameTypeViewModel _gameType;

        public GameTypeOptionViewModel(GameTypeOption model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public GameTypeViewModel GameType
        {
            get => _gameType;
            set
            {
                _gameType = value;
                RaisePropertyChanged(nameof(GameType));
            }
        }

        public override void SetModel(GameTypeOption model)
        {
            Name = model.Name;
            GameType = new GameTypeViewModel(model.GameType);
        }

        public override GameTypeOption GetModel(GameTypeOption model)
        {
            model.Name = Name;
            model.GameType = GameType.GetModel();
            return model;
        }
    }
}
