using System;

namespace BriroBex.Portable.Common.Extensions;

public static class NumberExtensions
{
    /// <summary>
    /// Whether two values differ by no more than the tolerance; two nulls are equal, a null and a value not.
    /// </summary>
    public static bool NearlyEqual(this float? value, float? other, float tolerance)
    {
        if (value is null || other is null)
        {
            return value is null && other is null;
        }

        return Math.Abs(value.Value - other.Value) <= tolerance;
    }

    /// <summary>
    /// The change from the earlier count in whole percent, e.g. 15 after 10 gives 50 and 5 after 10 gives -50.
    /// From an earlier count of 0 any rise counts as 100.
    /// </summary>
    public static int GetPercentIncreasedForCounts(this uint count, uint earlierCount)
    {
        if (earlierCount == 0)
        {
            return count > 0 ? 100 : 0;
        }

        return (int)Math.Round(((double)count - earlierCount) * 100 / earlierCount);
    }

    public static float SquareMetersToHectares(this float squareMeters) => squareMeters / 10000f;

    public static float HectaresToSquareMeters(this float hectares) => hectares * 10000f;
}
