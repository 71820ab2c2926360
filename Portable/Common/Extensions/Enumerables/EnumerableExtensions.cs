using System.Collections.Generic;
using System.Linq;

namespace BriroBex.Portable.Common.Extensions.Enumerables;

public static class EnumerableExtensions
{
    /// <summary>
    /// Whether the sequence has no items; a null sequence counts as empty.
    /// </summary>
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source is null || !source.Any();
}
