/*
 * Pairs a player nickname with a HitCaseOpp value and a list of integer filter groups.
 */
namespace ZenreVex
{
    using System.Collections.Generic;

    using ZenreVex.DataModel;

    public class PlayerHitResult
    {
        public string Nickname;

        public HitCaseOpp HitCaseOpp;

        public List<int> ListFilterGroups;
    }

}
