/*
 * Holds one street's filter state with public, uninitialised fields: the street, flags, its
 * details, two lists of action rows and two lists of string hashes, plus two helpers returning
 * constants.
 */
using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class StreetInFilter
    {
        public Streets Street;
        public bool IsLastStreet;
        public bool HasAction;
        public StreetDetails StreetDetails;
        /// <summary>
        /// These lists and the hash lists below start null, since nothing here creates them.
        /// </summary>
        public List<ActionInFilterRow> ActionsCase;
        public List<ActionInFilterRow> ActionsOpp;
        public List<string> HitActionHashes;
        public List<string> OppActionHashes;
        public bool CheckOppsIsNotRequired;

        /// <summary>
        /// Returns true for every call and takes no input.
        /// </summary>
        internal static bool AlwaysTrue()
        {
             return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }
    }
}
