/*
 * Backs the HUD menu's profile and game-type pickers. The constructor loads the visible profiles
 * of type T and the list of game types. On a real change, each setter raises the property change
 * and then reports the pick to the observer, which may be null.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The choices of the HUD menu: the profiles the table's game type may use, and the game types
    /// the table may be shown as, those picked before first. Picking one tells the observer.
    /// </summary>
    public class SwitchGametypeProfileDialogViewModel<T> : ObservableObject where T : MultiEntity
    {
        private readonly ISwitchProfileDialogObserver _observer;
        private GameTypeOption _gameType;
        private T _selectedProfile;

        public SwitchGametypeProfileDialogViewModel(GameTypeOption gameType, int profileId, ISwitchProfileDialogObserver observer)
        {
            _observer = observer;
            _gameType = gameType;
            // A missing repository gives an empty list, and profiles hidden in the editor are left
            // out.
            Profiles = (Workflow.Get<Repository<T>>()?.ListObjects ?? new List<T>()).Where(x => !x.IsHiddenInEditor).ToList();
            // This stays null when the id belongs to no listed profile, so the picker starts
            // empty.
            _selectedProfile = Profiles.FirstOrDefault(x => x.Id == profileId);
            // Distinct keeps the first occurrence, so a game type found in both lists stays in the
            // earlier place, among the previously used ones.
            GameTypes = ConfigGameTypes.I.PreviousGameTypesInHud
                .Concat(ConfigGameTypes.I.GameTypes)
                .Distinct()
                .ToList();
        }

        public List<T> Profiles { get; }
        public List<GameTypeOption> GameTypes { get; }

        public GameTypeOption GameType
        {
            get => _gameType;
            set
            {
                if (value == null || Equals(value, _gameType))
                    return;
                _gameType = value;
                RaisePropertyChanged(nameof(GameType));
                // The observer gets the new game type together with that type's own HudProfileId,
                // not the selected profile.
                _observer?.OnGameTypeSwitched(value, value.HudProfileId);
            }
        }

        public T SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                if (value == null || value == _selectedProfile)
                    return;
                _selectedProfile = value;
                RaisePropertyChanged(nameof(SelectedProfile));
                _observer?.OnProfileSwitched(_gameType, value.Id);
            }
        }
    }
}
