using System;

namespace ZenreVex.Database
{
    /// <summary>
    /// Kinds of databases a database dialog offers: this program's own (H2N3) and those of other
    /// trackers that hands can be imported from.
    /// </summary>
    [Flags]
    public enum DatabaseTypes
    {
        H2N3 = 1,
        PT4 = 2,
        HM2 = 4,
        HM1 = 8
    }
}
