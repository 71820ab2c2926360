using System;

namespace BriroBex.Portable.Common.Utils;

public static class MathUtils
{
    /// <summary>
    /// Whether two numbers are equal up to a relative difference of one in a million; two nulls are equal, a
    /// null and a number are not.
    /// </summary>
    public static bool NearlyEqual(double? a, double? b)
    {
        if (a is null || b is null)
        {
            return a is null && b is null;
        }

        var difference = Math.Abs(a.Value - b.Value);
        return difference <= 1e-6 * Math.Max(1, Math.Max(Math.Abs(a.Value), Math.Abs(b.Value)));
    }
}
