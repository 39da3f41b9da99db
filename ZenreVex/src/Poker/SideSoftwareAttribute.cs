using System;
using ZenreVex.Hud;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Side programs running beside a room's client whose messages tell the live state of its
    /// tables.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SideSoftwareAttribute : Attribute
    {
        public SideSoftwareAttribute(params SideSoftware[] values)
        {
            Values = values;
        }

        public SideSoftware[] Values { get; }
    }
}
