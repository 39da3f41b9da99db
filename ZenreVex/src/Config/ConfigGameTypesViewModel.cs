/*
 * Connects the game types settings to a list view model. SetModel wraps the model's GameTypes in a
 * new GameTypesListViewModel with a fresh undo history, and GetModel writes that list's models
 * back into the settings object it is given.
 */
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The game types page: the user's game type options, added, removed and edited with undo.
    /// </summary>
    public class ConfigGameTypesViewModel : ConfigViewModelBase<ConfigGameTypes>
    {
        private GameTypesListViewModel _gameTypes;

        public ConfigGameTypesViewModel(ConfigGameTypes model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public GameTypesListViewModel GameTypes
        {
            get => _gameTypes;
            set
            {
                _gameTypes = value;
                RaisePropertyChanged();
            }
        }

        public override void SetModel(ConfigGameTypes model)
        {
            // Each call starts a new list and undo history, so any edits not yet written back
            // through GetModel are dropped.
            GameTypes = new GameTypesListViewModel(model.GameTypes, new UndoRedoManager());
        }

        public override ConfigGameTypes GetModel(ConfigGameTypes model)
        {
            model.GameTypes = GameTypes.GetModel();
            return model;
        }
    }
}
