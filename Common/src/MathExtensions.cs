using System;

// In the global namespace on purpose: the program calls these on amounts from files that import
// only Common, from files that import only ZenreVex.Common and from other assemblies, so one
// declaration visible everywhere serves them all without an ambiguous second copy.

/// <summary>
/// Tolerant comparisons and rounding of amounts.
/// </summary>
public static class MathExtensions
{
    /// <summary>
    /// Below this difference two amounts count as equal.
    /// </summary>
    public const double DefaultTolerance = 1e-6;

    public static bool IsAlmostZero(this double value, double tolerance = DefaultTolerance)
    {
        return Math.Abs(value) < tolerance;
    }

    /// <summary>
    /// Equal infinities are equal too; otherwise the difference must be below the tolerance.
    /// </summary>
    public static bool IsAlmostEqual(this double value, double other, double tolerance = DefaultTolerance)
    {
        return value.Equals(other) || Math.Abs(value - other) < tolerance;
    }

    /// <summary>
    /// Two missing values are equal; a missing and a present one are not.
    /// </summary>
    public static bool IsAlmostEqual(this double? value, double? other, double tolerance = DefaultTolerance)
    {
        if (value == null || other == null)
            return value == null && other == null;

        return value.Value.IsAlmostEqual(other.Value, tolerance);
    }

    /// <summary>
    /// Rounded to the digits after the point, halves away from zero (2.345 gives 2.35).
    /// </summary>
    public static double Rounded(this double value, int digits = 2)
    {
        return Math.Round(value, digits, MidpointRounding.AwayFromZero);
    }
}
