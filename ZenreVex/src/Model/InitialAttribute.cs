using System;

namespace ZenreVex
{
    /// <summary>
    /// Marks a condition or a hand value known when the hand starts (preflop, before any action).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InitialAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a condition or a hand value that changes as the actions of the hand come in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DynamicAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a hand value known only once the hand is over.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FinalAttribute : Attribute
    {
    }
}
