using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BriroBex.Portable.Common.Models;

/// <summary>
/// A collection that remembers the items it started with, so the items added and removed since can be sent
/// as a change.
/// </summary>
public class TrackedCollection<T> : Collection<T>
{
    private readonly List<T> _original;

    public TrackedCollection() : this([])
    {
    }

    public TrackedCollection(IEnumerable<T> original) : base(original.ToList())
    {
        _original = this.ToList();
    }

    /// <summary>
    /// Items held now that were not there at the start.
    /// </summary>
    public IReadOnlyList<T> Added => this.Where(item => !_original.Contains(item)).ToList();

    /// <summary>
    /// Items held at the start that are gone now.
    /// </summary>
    public IReadOnlyList<T> Removed => _original.Where(item => !Contains(item)).ToList();
}
