using System.Collections.Generic;
using System.Linq;
using Npgsql;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Database
{
    /// <summary>
    /// Reads stored hands back by their database ids: the hand history text is parsed again, and
    /// the hand keeps its id.
    /// </summary>
    public static class HandsFromDatabaseProvider
    {
        /// <summary>
        /// Null when the hand is not in the database or its text no longer parses.
        /// </summary>
        public static Hand GetHand(int handId)
        {
            return ToHandsFromDatabase(new[] { handId }, false, false).FirstOrDefault();
        }

        /// <summary>
        /// The hands in the order of the ids. A hand missing from the database, or whose text does
        /// not parse, is left out when told to skip it, and given as null otherwise.
        /// </summary>
        public static List<Hand> ToHandsFromDatabase(IEnumerable<int> handIds, bool skipMissing, bool skipUnparsed)
        {
            List<int> ids = handIds.ToList();
            var result = new List<Hand>();
            if (ids.Count == 0)
                return result;
            Dictionary<int, string> texts = "select hh_id, hh from handhistory where hh_id = any(@ids)".ExecuteQuery(
                    dr => (Id: dr.GetInt32(0), Hh: dr.GetString(1)),
                    new NpgsqlParameter("ids", ids.Distinct().ToArray()))
                .ToDictionary(x => x.Id, x => x.Hh);
            foreach (int id in ids)
            {
                if (!texts.TryGetValue(id, out string hh))
                {
                    if (!skipMissing)
                        result.Add(null);
                    continue;
                }

                Hand hand = Hand.FromHandHistory(hh);
                if (hand != null)
                    hand.IdInDatabase = id;
                if (hand != null || !skipUnparsed)
                    result.Add(hand);
            }

            return result;
        }
    }
}
