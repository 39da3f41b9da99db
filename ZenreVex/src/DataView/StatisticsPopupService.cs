using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Opens a player's main popup: reads his statistics and shows them through the popup profile
    /// of the context (the editor's preview sets one), else through the base popup profile.
    /// </summary>
    public static class StatisticsPopupService
    {
        /// <summary>
        /// Opens the main popup of the player in the game type (with its subtypes); with no game
        /// type, in the first top-level game type he has statistics in. In table statistics mode
        /// the context's table statistics are shown instead of those read from the database.
        /// Returns null when there is no popup profile or it has no pages.
        /// </summary>
        public static Window ShowMainPopup(string nickname, Rooms room, GameTypeOption gameTypeOption, StatisticsViewContext context,
            Hand currentHand = null, int? firstSelectedTabIndex = null, bool isPinned = false)
        {
            PopupProfile popupProfile = context.PopupProfile ?? GetBasePopupProfile();
            if (popupProfile?.Popup == null)
            {
                LogSessions.Main.LogWarning($"No popup profile to open the main popup of {nickname}");
                return null;
            }

            NicknameRoom player = nickname.ToNicknameRoom(room);
            PlayerStatisticsData psd = context.IsTableStatsMode && context.TablePsd != null
                ? context.TablePsd
                : Workflow.Get<PsdCache>()?.GetPsd(player);
            // A player with nothing stored yet still gets his (empty) popup.
            psd = psd ?? new PlayerStatisticsData { Player = player };

            GameTypeOption gameType = gameTypeOption ?? GetPlayedGameType(psd);

            context.IsMainPopup = true;
            context.IsHud = false;
            context.PopupProfile = popupProfile;
            context.NoteGroups = GetNoteGroups(popupProfile);

            var data = new StatisticsViewData
            {
                Player = player,
                Psd = psd,
                GameTypeOption = gameType,
                GameTypeStatData = gameType == null ? null : RangeReportBuildHelper.GetGameTypeData(psd, gameType),
                CurrentHand = currentHand,
                Hand = currentHand,
                PlayerInHand = currentHand?.Players.FirstOrDefault(x => x.Nickname == nickname),
            }.WithNotes(Workflow.Get<PlayerNotesProvider>().GetNotes(player));

            Window window = ManualPopupHelper.OpenMainPopup(data, context, popupProfile, firstSelectedTabIndex ?? 0);
            if (window != null && isPinned)
            {
                PinableWindowHelper.SetIsPinned(window, true);
            }

            return window;
        }

        /// <summary>
        /// The note groups that quick notes go to: one per notes container of the profile's pages.
        /// </summary>
        public static List<NoteGroup> GetNoteGroups(PopupProfile popupProfile)
        {
            return popupProfile?.Popup?.StatPages.SelectMany(x => x.StatPageItems).Select(x => x.Content).OfType<NotesContainer>()
                       .Select(x => new NoteGroup { Id = x.Id, Title = x.NoteGroupTitle }).ToList() ?? new List<NoteGroup>();
        }

        public static PopupProfile GetBasePopupProfile()
        {
            var profiles = Workflow.Get<Repository<PopupProfile>>()?.ListObjects;
            return profiles?.FirstOrDefault(x => x.IsBase && x.Popup != null) ?? profiles?.FirstOrDefault(x => x.Popup != null);
        }

        private static GameTypeOption GetPlayedGameType(PlayerStatisticsData psd)
        {
            var gameTypes = ConfigGameTypes.I.GameTypes;
            return gameTypes.Where(x => x.ParentId == 0)
                       .FirstOrDefault(x => RangeReportBuildHelper.GetGameTypeData(psd, x).FiltersData?.Count > 0)
                   ?? gameTypes.FirstOrDefault();
        }
    }
}
