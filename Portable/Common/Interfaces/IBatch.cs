using System.Collections.Generic;

namespace BriroBex.Portable.Common.Interfaces;

/// <summary>
/// One page of a longer list: the items on the page and how many items the whole list holds.
/// </summary>
public interface IBatch<T>
{
    List<T> Items { get; }

    int Total { get; }
}
