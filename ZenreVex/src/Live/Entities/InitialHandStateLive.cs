using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// What is known when a live hand starts: the game, the stakes, the table and its seats.
    /// DealerSeatNmb is zero-based like the seats.
    /// </summary>
    public class InitialHandStateLive
    {
        public long GameNumber;
        public DateTime StartDate;
        public string TableName;
        public int TableSize;
        public int DealerSeatNmb;
        public double SBAmount;
        public double BBAmount;
        public double Ante;
        public string Heroname;
        public List<InitialSeatStateLive> Seats = new List<InitialSeatStateLive>();

        public bool HasHero => Heroname != null;

        /// <summary>
        /// Throws InvalidOperationException for a seat nobody sits on.
        /// </summary>
        public string GetNickname(int seatNmb)
        {
            return Seats.First(x => x.SeatNmb == seatNmb).Nickname;
        }
    }
}
