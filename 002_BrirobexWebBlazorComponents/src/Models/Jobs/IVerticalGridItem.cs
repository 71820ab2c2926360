/*
 * Grid item that reports a height multiplier, read-only to callers.
 */
namespace Brirobex.WebBlazor.Components.Models.Jobs;

public interface IVerticalGridItem
{
    int HeightMultiplier { get; }
}
