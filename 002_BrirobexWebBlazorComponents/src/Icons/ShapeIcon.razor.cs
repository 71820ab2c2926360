/*
 * Keeps a per-shape table of corner value strings for the chosen ShadowShape.
 */
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Icons;

public partial class ShapeIcon
{
    /// <summary>
    /// Covers four shapes; any other ShadowShape value has no entry.
    /// </summary>
    private readonly Dictionary<ShapeIconShadow, string> _shadowBorderFromShape = new()
    {
        [ShapeIconShadow.Circle] = "20px",
        [ShapeIconShadow.Leaf] = "20px 0",
        [ShapeIconShadow.LetterD] = "0 20px 20px 0",
        [ShapeIconShadow.Arch] = "20px 20px 0 0",
    };
    
    [Parameter] public string? Icon { get; set; }
    [Parameter] public ShapeIconShadow ShadowShape { get; set; }
}
