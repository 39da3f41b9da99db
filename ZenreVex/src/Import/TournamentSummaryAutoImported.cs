using Microsoft.Practices.Prism.Events;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
    /// <summary>Published for each tournament summary the auto import stored and built.</summary>
    public class TournamentSummaryAutoImported : CompositePresentationEvent<TournamentSummaryParseData>
    {
    }
}
