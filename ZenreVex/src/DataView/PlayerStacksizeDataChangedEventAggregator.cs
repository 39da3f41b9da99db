using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;

namespace ZenreVex.DataView
{
    /// <summary>
    /// When stacksize of players in hand are calculated,
    /// we need to notify all subscribers (SystemStatViewLogical instances
    /// to update their values                                                        
    /// </summary>
    public class PlayerStacksizeDataChangedEventAggregator : PlayerDataEventAggregator<PlayerInHand>
    {
        /// <summary>
        /// Subscribe by NicknameRoom
        /// </summary>
        public void Subscribe(NicknameRoom player, Action<PlayerInHand> action)
        {
            // Stacksize notifications are keyed by player only, so the numeric key is 0 and the
            // extra key is null.
            Subscribe(0, player, null, action);
        }

        /// <summary>
        /// The room is needed because nicknames are matched per room.
        /// </summary>
        public void OnStacksizeDataChanged(PlayerInHand playerInHand, Rooms room)
        {
            OnDataChanged(playerInHand.Nickname.ToNicknameRoom(room), 0, null, playerInHand);
        }
    }
}
