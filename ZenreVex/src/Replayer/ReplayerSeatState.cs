using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// One player's seat at one moment of a replayed hand.
    /// </summary>
    public class ReplayerSeatState
    {
        public string Nickname { get; set; }
        public int SeatNmb { get; set; }
        public bool IsHero { get; set; }

        /// <summary>Chips behind, not counting the bet in front of him.</summary>
        public double Stack { get; set; }
        public double StackInBB { get; set; }

        /// <summary>Chips in front of him on this street.</summary>
        public double BetAmount { get; set; }
        public double BetAmountInBB { get; set; }

        public bool IsFolded { get; set; }

        /// <summary>He is the one to act.</summary>
        public bool IsActive { get; set; }

        /// <summary>What he did last on the street; null before he acts.</summary>
        public ActionTypes? LastAction { get; set; }

        /// <summary>His cards when known; shown face up only when IsCardsShown.</summary>
        public List<Card> Cards { get; set; }
        public bool IsCardsShown { get; set; }

        /// <summary>What he took from the pot, in the final state.</summary>
        public double AmountWon { get; set; }

        public ReplayerSeatState Clone()
        {
            var clone = (ReplayerSeatState)MemberwiseClone();
            clone.Cards = Cards == null ? null : new List<Card>(Cards);
            return clone;
        }
    }
}
