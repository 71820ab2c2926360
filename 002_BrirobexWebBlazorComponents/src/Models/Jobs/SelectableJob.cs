/*
 * Pairs a job with its current and original selection state, for display in a vertical grid.
 */
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Models.Jobs;

public class SelectableJob : IVerticalGridItem
{
    public JobDto Job { get; set; } = null!;
    public bool Selected { get; set; }
    public bool OriginallySelected { get; set; }
    public bool IsFirstAlphabetical { get; set; }
    /// <summary>
    /// The first job in alphabetical order takes double height; every other job takes single
    /// height.
    /// </summary>
    public int HeightMultiplier => IsFirstAlphabetical ? 2 : 1;
}
