using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Hand history converters that bring a room's hands into a readable format; a room may list
    /// more than one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HhConvertersAttribute : Attribute
    {
        public HhConvertersAttribute(params HhConverters[] values)
        {
            Values = values;
        }

        public HhConverters[] Values { get; }
    }
}
