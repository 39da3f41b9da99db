using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor of one kind of profile (HUD or popup): the profiles to choose from, the chosen
    /// one (Profile), whose popup is edited, and saving it. Choosing another profile drops unsaved
    /// edits of the previous one.
    /// </summary>
    public abstract class EditorViewModel<T> : EditorViewModel where T : MultiEntity
    {
        private T _profile;

        /// <summary>
        /// Starts with the profile last chosen in this editor, else the first one.
        /// </summary>
        protected EditorViewModel() : this(null)
        {
        }

        protected EditorViewModel(T profile)
        {
            Profiles = new ObservableCollection<T>(Workflow.Get<Repository<T>>()?.ListObjects.OrderBy(x => x.Name).ToList() ?? new System.Collections.Generic.List<T>());
            int lastId = typeof(T) == typeof(HudProfile) ? ConfigPopupHudEditor.I.LastSelectedHudProfileId : ConfigPopupHudEditor.I.LastSelectedPopupProfileId;
            SelectedProfile = profile ?? Profiles.FirstOrDefault(x => x.Id == lastId) ?? Profiles.FirstOrDefault();
        }

        public ObservableCollection<T> Profiles { get; }

        /// <summary>
        /// The profile being edited.
        /// </summary>
        public T Profile => _profile;

        public T SelectedProfile
        {
            get => _profile;
            set
            {
                if (ReferenceEquals(_profile, value) && value != null)
                    return;

                _profile = value;
                OnSelectedProfileChanged(value);
                RaisePropertyChanged(nameof(SelectedProfile));
                RaisePropertyChanged(nameof(Profile));
            }
        }

        public override string EditorTitle => typeof(T) == typeof(HudProfile) ? "HUD editor" : "Popup editor";

        public override ICommand SaveCommand => new RelayCommand(SaveExecute, () => Profile != null && RootPopup != null);

        /// <summary>
        /// Writes the edited popup into the profile and saves the profile.
        /// </summary>
        public void SaveExecute()
        {
            LogSessions.UserActions.LogMessage("User pressed SAVE in editor of " + typeof(T).Name);
            SetPopup(Profile, RootPopup.GetModel(RootPopup.Model.CloneByProto()));
            Profile.SaveEntity();
        }

        /// <summary>
        /// Loads the popup of the chosen profile into the editor; a copy of it, so nothing reaches
        /// the profile before it is saved.
        /// </summary>
        protected virtual void OnSelectedProfileChanged(T obj)
        {
            RootPopup = obj == null ? null : new PopupViewModel((GetPopup(obj) ?? new Popup(new StatPage { Name = "New tab" })).CloneByProto(), this) { IsRootPopup = true };
        }

        private static Popup GetPopup(T profile)
        {
            return profile is HudProfile hudProfile ? hudProfile.Popup : (profile as PopupProfile)?.Popup;
        }

        private static void SetPopup(T profile, Popup popup)
        {
            if (profile is HudProfile hudProfile)
                hudProfile.Popup = popup;
            else if (profile is PopupProfile popupProfile)
                popupProfile.Popup = popup;
        }
    }
}
