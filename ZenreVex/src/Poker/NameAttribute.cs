using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Name shown to the user for an enum member, such as a room or a hand history converter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NameAttribute : Attribute
    {
        public NameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
