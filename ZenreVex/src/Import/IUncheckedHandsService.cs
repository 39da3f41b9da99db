using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// A player's hands with known cards that came after the user last opened his hands list
    /// (the unchecked ones, counted on the notes icon).
    /// </summary>
    public interface IUncheckedHandsService
    {
        void SetAllHandsChecked(NicknameRoom player);

        /// <summary>
        /// Counts among the player's last maxLastHands hands with known cards.
        /// </summary>
        int GetUncheckedHandsCount(NicknameRoom player, int maxLastHands);
    }
}
