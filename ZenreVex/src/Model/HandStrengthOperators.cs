namespace ZenreVex.Model
{
    /// <summary>
    /// Operators between the items of a HandStrengthCard. ANDNOT and ORNOT carry a negation of the
    /// item that follows; NOT stands alone before an item.
    /// </summary>
    public enum HandStrengthOperators
    {
        AND = 0,
        OR = 1,
        NOT = 2,
        ANDNOT = 3,
        ORNOT = 4,
    }
}
