/*
 * Two editor view models, one for HUD profiles and one for popup profiles, each open a preview of
 * the profile being edited and record the last selected profile in the shared ConfigPopupHudEditor
 * settings. Both previews pass RootPopup.Model through CloneByProto and build the preview popup
 * from the result. The HUD preview shows a hand in the replayer, and the popup preview shows the
 * statistics popup for the most active player. Both fire a one-time telemetry event when the
 * previewed popup uses any non-base filter.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer;
using ZenreVex.Telemetry;

namespace ZenreVex.PopupHudEditor
{
    public class HudEditorViewModel : EditorViewModel<HudProfile>
    {
        /// <summary>
        /// When true, PreviewCanExecute returns false even if a root popup is present.
        /// </summary>
        private bool WndDisabled;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool PreviewCanExecute() => RootPopup != null && !WndDisabled;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PreviewExecute()
        {
            LogSessions.UserActions.LogMessage("User pressed PREVIEW in hud editor");
            
            // Picks the hand in three steps. A hand parsed from the configured hand history comes
            // first. Otherwise it takes the first stored hand with a showdown, and failing that
            // the first stored hand of any kind.
            Hand hand = null;
            
            // A blank or whitespace-only history leaves hand null, so the database fallbacks run.
            if (!string.IsNullOrWhiteSpace(ConfigPopupHudEditor.I.PreviewedHandHistory))
                hand = Hand.FromHandHistory(ConfigPopupHudEditor.I.PreviewedHandHistory);
            
            hand = hand ??
                DatabaseService.GetHandsWithIdGreaterThan(0).CatchExceptions(null)
                    .FirstOrDefault(x => x.HasShowDown) ??
                DatabaseService.GetHandsWithIdGreaterThan(0).CatchExceptions(null).FirstOrDefault();

            // If none of the three sources yields a hand, the preview quietly does nothing.
            if (hand != null)
            {
                try
                {
                    var popup = RootPopup.GetModel(RootPopup.Model.CloneByProto());

#pragma warning disable 162
                    // The filter scan runs only until the event has been tracked once. It resolves
                    // each container's filter id, drops nulls and fires if any filter is not a
                    // base one.
                    if (!Telemetric.TrackedOneTimeEvents.Contains(TeleEvents.CustomFilterShownInEditorPreview) &&
                        popup.GetAllFilterContainers()
                            .Select(x => x.FilterId.GetFilter())
                            .NotNull()
                            .Any(x => !x.IsBase))
                    {
                        Telemetric.TrackEventOnce(TeleEvents.CustomFilterShownInEditorPreview);
                    }
#pragma warning restore 162

                    // The preview profile carries the edited profile's Id but holds the rebuilt
                    // popup, and EditorsPreview(true) marks the replayer as an editor preview.
                    ReplayerViewProps props = ReplayerViewProps.Create(new HandViewProps() { Hand = hand }).HudProfile(
                            new HudProfile
                            {
                                Popup = popup,
                                Id = Profile.Id
                            })
                        .EditorsPreview(true)
                        .Build();

                    ReplayerService.ShowReplayer(props);
                }
                catch (Exception e)
                {
                    // Any failure while building or showing the preview is logged here and not
                    // rethrown, so the editor keeps running.
                    LogSessions.Editor.LogExceptionUnique("in HudEditor.PreviewExecute", e);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnSelectedProfileChanged(HudProfile obj)
        {
            // A null selection returns before the base handler, so the base class is never told
            // about it.
            if (obj == null)
                return;
                
            base.OnSelectedProfileChanged(obj);

            // The config is written only when the id actually changes, so reselecting the same
            // profile causes no save.
            if (ConfigPopupHudEditor.I.LastSelectedHudProfileId != obj.Id)
            {
                ConfigPopupHudEditor.I.LastSelectedHudProfileId = obj.Id;
                ConfigPopupHudEditor.I.Save();
            }
        }
    }
    
    public class PopupEditorViewModel : EditorViewModel<PopupProfile>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PopupEditorViewModel(PopupProfile popupProfile) : base(popupProfile)
        {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PreviewExecute()
        {
#pragma warning disable 162
            // PreviewCanExecute only checks that players exist, so a null result is still handled
            // here by skipping the preview.
            PlayerHandsData player = PlayersRepository.GetMostActivePlayer();
            if (player != null)
            {
                Popup popup = RootPopup.GetModel(RootPopup.Model.CloneByProto());

                if (!Telemetric.TrackedOneTimeEvents.Contains(TeleEvents.CustomFilterShownInEditorPreview) &&
                    popup.GetAllFilterContainers()
                        .Select(x => x.FilterId.GetFilter())
                        .NotNull()
                        .Any(x => !x.IsBase))
                {
                    Telemetric.TrackEventOnce(TeleEvents.CustomFilterShownInEditorPreview);
                }

                // The context flags the popup as an editor preview and supplies a profile that
                // holds the rebuilt popup under the edited profile's Id.
                StatisticsPopupService.ShowMainPopup(player.Player.Nickname, 
                                                     player.Player.Room, 
                                                     null, 
                                                     new StatisticsViewContext
                                                     {
                                                        IsEditorsPreview = true,
                                                        PopupProfile = new PopupProfile
                                                        {
                                                            Popup = popup,
                                                            Id = Profile.Id
                                                        }
                                                     });
            }
#pragma warning restore 162
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool PreviewCanExecute() => RootPopup != null && PlayersRepository.PlayersCount > 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnSelectedProfileChanged(PopupProfile obj)
        {
            // Unlike the HUD editor, the base handler runs even for a null selection, and only the
            // config update is guarded.
            base.OnSelectedProfileChanged(obj);

            if (obj != null && ConfigPopupHudEditor.I.LastSelectedPopupProfileId != obj.Id)
            {
                ConfigPopupHudEditor.I.LastSelectedPopupProfileId = obj.Id;
                ConfigPopupHudEditor.I.Save();
            }
        }
    }
}
