using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import.Entities
{
    /// <summary>
    /// A stored tournament summary: its row id and what was read from it.
    /// </summary>
    public class TournamentSummaryFromDb
    {
        public int Id;
        public TournamentSummaryParseData Data;
    }
}
