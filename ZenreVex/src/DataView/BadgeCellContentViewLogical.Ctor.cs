using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class BadgeCellContentViewLogical
    {
        /// <summary>
        /// Shared by all badge cells: each hears the badge events once.
        /// </summary>
        private static readonly PlayerBadgeActivatedEventAggregator badgeActivated = new PlayerBadgeActivatedEventAggregator();
        private static readonly PlayerBadgeDeactivatedEventAggregator badgeDeactivated = new PlayerBadgeDeactivatedEventAggregator();

        /// <summary>
        /// The cell shows the badge while the player holds it in the game type: it starts from the
        /// state known now and follows the badge being given and taken.
        /// </summary>
        public BadgeCellContentViewLogical(BadgeCellContent badgeCellContent, NicknameRoom player, GameTypeOption gameTypeOption,
            StatisticsViewContext context, StatisticsViewData statisticsViewData)
        {
            this.badgeCellContent = badgeCellContent;
            this.Context = context;
            this.statisticsViewData = statisticsViewData;
            GameType gameType = gameTypeOption?.GameType;
            IsVisible = badgesCache.IsActive(player, badgeCellContent.BadgeId, gameType);
            badgeActivated.Subscribe(badgeCellContent.BadgeId, player, gameType, OnBadgeActivated);
            badgeDeactivated.Subscribe(badgeCellContent.BadgeId, player, gameType, OnBadgeDeactivated);
        }

        /// <summary>A cell replaced by the next hand's HUD stops following the badge.</summary>
        public void StopFollowingBadge()
        {
            badgeActivated.Unsubscribe(OnBadgeActivated);
            badgeDeactivated.Unsubscribe(OnBadgeDeactivated);
        }
    }
}
