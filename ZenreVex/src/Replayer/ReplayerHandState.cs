using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// One moment of a replayed hand: before the first action, after each action, at each new
    /// street and at the end.
    /// </summary>
    public class ReplayerHandState
    {
        /// <summary>The state's place in the hand, from 0.</summary>
        public int StateIndex { get; set; }
        public Streets Street { get; set; }

        /// <summary>All chips put in: the middle and the bets in front of the players.</summary>
        public double Pot { get; set; }
        public double PotInBB { get; set; }

        /// <summary>The chips in the middle, gathered from the streets before.</summary>
        public double InitialPot { get; set; }
        public double InitialPotInBB { get; set; }

        public List<Card> BoardCards { get; set; } = new List<Card>();

        /// <summary>The odds of the player to act; null when nobody has to call.</summary>
        public PotOdds PotOdds { get; set; }

        public List<ReplayerSeatState> Seats { get; set; } = new List<ReplayerSeatState>();

        public bool IsFinalState { get; set; }

        public ReplayerSeatState GetSeatState(string nickname)
        {
            return Seats.FirstOrDefault(x => x.Nickname == nickname);
        }
    }
}
