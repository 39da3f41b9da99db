using ProtoBuf;
using System.Collections.Generic;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// The hand strength part of a 2.0 filter: the preflop range (one flag per preflop hand) and
    /// a postflop expression. SystemStr is the expression over cell ids, e.g. "1&amp;!(2|3)":
    /// numbers name cells of DicId_HandStrengthCell, with '&amp;', '|', '!' and scopes between.
    /// </summary>
    [ProtoContract]
    public class HandStrengthFilter
    {
        [ProtoMember(1, OverwriteList = true)]
        public bool[] PreflopRange = new bool[0];

        [ProtoMember(2)]
        public string SystemStr;

        [ProtoMember(3)]
        public Dictionary<int, HandStrengthFilterCell> DicId_HandStrengthCell = new Dictionary<int, HandStrengthFilterCell>();
    }
}
