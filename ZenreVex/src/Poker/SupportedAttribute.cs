using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Marks a room whose own hand histories and tables are read directly, without a converter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SupportedAttribute : Attribute
    {
    }
}
