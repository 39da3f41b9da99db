/*
 * Holds one seat's showdown display data, which FromPlayer copies from a PlayerInHand: seat
 * number, pocket cards, all-in win chance and nickname.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;

namespace ZenreVex.Hud.Entities
{
    /// <summary>
    /// Information purely for displaying in showdown
    /// </summary>
    public class ShowdownSeatHudInfo
    {
        int seatNmb;
        PocketCards pocketCards;
        /// <summary>
        /// Stays null unless set; FromPlayer fills it from the player's WinAllInChance.
        /// </summary>
        double? allInEquity;
        string nickname;

        public int SeatNmb 
        {
            get => this.seatNmb; 
            set => this.seatNmb = value; 
        }
        public PocketCards Cards 
        {
            get => this.pocketCards; 
            set => this.pocketCards = value; 
        }
        public double? AllinEquity 
        {
            get => this.allInEquity;
            set => this.allInEquity = value; 
        }
        /// <summary>
        /// The private setter means the nickname can only be set inside this class, as FromPlayer's
        /// initializer does.
        /// </summary>
        public string Nickname { get => this.nickname; private set => this.nickname = value; }

        public static ShowdownSeatHudInfo FromPlayer(PlayerInHand player)
        {
            // A null player is rejected here with ArgumentNullException, before the initializer
            // reads any of its members.
            if (player == null)
                throw new ArgumentNullException("player");

            return new ShowdownSeatHudInfo()
            {
                SeatNmb = player.SeatNmb,
                Cards = player.PocketCards,
                AllinEquity = player.WinAllInChance,
                Nickname = player.Nickname,
            };
        }
    }
}
