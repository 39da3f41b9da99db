using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The data a statistics view shows: whose statistics (Player, Psd), of which game type, the
    /// stat of the cell (StatData), and at a table the hand being played and the player's seat
    /// in it.
    /// </summary>
    public class StatisticsViewData
    {
        public NicknameRoom Player { get; set; }

        public string Nickname => Player.Nickname ?? PlayerInHand?.Nickname;

        public PlayerStatisticsData Psd { get; set; }

        public GameTypeOption GameTypeOption { get; set; }

        public GameTypeStatData GameTypeStatData { get; set; }

        /// <summary>The data of the one stat the view shows, when it shows one.</summary>
        public StatData StatData { get; set; }

        /// <summary>The hand being played at the table (in the HUD and the replayer).</summary>
        public Hand CurrentHand { get; set; }

        /// <summary>The hand the player's seat data come from.</summary>
        public Hand Hand { get; set; }

        public PlayerInHand PlayerInHand { get; set; }

        public int HandsCount { get; set; }

        /// <summary>The player counts as a regular (not a fish).</summary>
        public bool IsReg { get; set; }

        public PlayerNotes PlayerNotes { get; set; }

        /// <summary>Ids of the filters the player has notes on.</summary>
        public HashSet<int> FilterIdsWithNotes { get; set; }

        /// <summary>
        /// A shallow copy, so one cell can take another stat without changing the shared data.
        /// </summary>
        public StatisticsViewData Clone()
        {
            return (StatisticsViewData)MemberwiseClone();
        }

        /// <summary>
        /// The player's notes: the notes containers show them and his stats with notes get the note
        /// marker.
        /// </summary>
        public StatisticsViewData WithNotes(List<Note> notes)
        {
            PlayerNotes = new PlayerNotes { Player = Player, Notes = notes };
            FilterIdsWithNotes = new HashSet<int>(notes.Where(x => x.FilterId != 0).Select(x => x.FilterId));
            return this;
        }

        public StatisticsViewData WithStatData(StatData statData)
        {
            StatData = statData;
            return this;
        }
    }
}
