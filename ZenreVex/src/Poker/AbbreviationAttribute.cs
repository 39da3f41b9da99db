using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Short code of a room. Converted hand histories put it in front of the table name, e.g.
    /// "BAAZI_Table 1", and the room is read back from it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AbbreviationAttribute : Attribute
    {
        public AbbreviationAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
