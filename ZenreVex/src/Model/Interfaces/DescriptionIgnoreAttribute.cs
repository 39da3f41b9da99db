using System;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Marks a DisplayOptions field that gets no line of its own in the generated description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DescriptionIgnoreAttribute : Attribute
    {
    }
}
