using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Marks a property that comparisons of view model states leave out (a service, a command, a
    /// selection), as it is not part of what is edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CompareIgnoreAttribute : Attribute
    {
    }
}
