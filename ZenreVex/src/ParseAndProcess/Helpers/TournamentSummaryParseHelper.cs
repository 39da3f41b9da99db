/*
 * Picks a tournament summary parser for a text or file name and routes parsing and date reading to
 * it. GetParser tries the last matching parser first, then each known parser in turn, and caches
 * the first that accepts the text in a static field that all callers share. Parse lets exceptions
 * propagate, while ParseOrCatch and IsTournamentSummary log them and return null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using static ZenreVex.Common.LogSessions;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.ParseAndProcess.Helpers
{
    public class TournamentSummaryParseHelper
    {
        private static ITournamentSummaryParser SummaryParser;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TournamentSummaryParseData Parse(string summaryText, List<string> strokes)
        {
            // The parser is chosen from summaryText, not from strokes; a null strokes is filled by
            // splitting summaryText with GetStrokes. Returns null when no parser accepts the text.
            return GetParser(summaryText)?.Parse(strokes ?? summaryText.GetStrokes());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsTournamentSummary(string fileName)
        {
            try
            {
                // The cached parser is checked first and the full list only when it rejects the
                // name; this method never updates the cache.
                if (SummaryParser != null && SummaryParser.IsTournamentSummary(fileName))
                    return true;

                return GetAllParsers().Any(x => x.IsTournamentSummary(fileName));
            }
            catch (Exception e)
            {
                LogSessions.Import.LogExceptionUnique("in TournamentSummaryParseHelper.IsTournamentSummary", e);
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime? ParseDateTime(string summaryText)
        {
            return GetParser(summaryText)?.ParseDateTime(summaryText);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ITournamentSummaryParser GetParser(string str)
        {
            if (SummaryParser != null && SummaryParser.CanParse(str))
                return SummaryParser;

            foreach (var site in GetAllParsers())
            {
                if (site.CanParse(str))
                {
                    // Cached so that later texts from the same source skip the scan.
                    SummaryParser = site;

                    return site;
                }
            }

            return null;

    }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static IEnumerable<ITournamentSummaryParser> GetAllParsers()
        {
            // Order sets priority: if two parsers accept the same text, the earlier one wins. Each
            // enumeration creates new parser instances.
            yield return new PokerStarsSummaryParser();
            yield return new PacificSummaryParser();
            yield return new WinamaxSummaryParser();
            yield return new PokerTrackerSummaryParser();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TournamentSummaryParseData ParseOrCatch(string summaryText, List<string> strokes = null)
        {
            try
            {
                return GetParser(summaryText)?.Parse(strokes ?? summaryText.GetStrokes());
            }
            catch (Exception e)
            {
                // The summary text is wrapped into the logged exception so the failing input can
                // be seen.
                LogSessions.Import.LogExceptionUnique("in TournamentSummaryParseHelper.ParseOrCatch", new HandParsingException("in TournamentSummaryParseHelper.ParseOrCatch", summaryText, e));
            }

            return null;
        }
    }
}
