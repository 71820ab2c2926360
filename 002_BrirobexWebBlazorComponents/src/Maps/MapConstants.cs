/*
 * Shared map colours as hex strings, opacities from 0 to 1, and line widths.
 */
namespace Brirobex.WebBlazor.Components.Maps;

public static class MapConstants
{
    public const string UnfocusedColor = "#F5F6F8";
    public const string DefaultDrawColor = "#FFFFFF";
    public const string FillColor = "#000000";
    /// <summary>
    /// Fill opacity steps up from 0.25 to 0.3 on hover and to 0.4 when selected. The property
    /// boundary alphas use the same 0.25 and 0.4 pair.
    /// </summary>
    public const float FillOpacity = 0.25f;
    public const float FillHoverOpacity = 0.3f;
    public const float FillSelectedOpacity = 0.4f;

    public const float LineWidth = 2f;
    public const float LineSelectedWidth = 4f;
    public const float LineOpacity = 1f;

    public const float OutlineWidth = 1f;

    public const float PropertyBoundaryStrokeWidth = 2;
    public const float PropertyBoundaryFillAlpha = 0.25f;
    public const float PropertyBoundarySelectedFillAlpha = 0.4f;
    public const string PropertyBoundaryColor = "#FFFFFF";
    public const string PropertyBoundarySelectedColor = "#1D8AEF";

    public const string RiskColor = "#F79009";
    public const string LocationOfInterestDefault = "#BFF90D";

    public const string DefaultColor = "#0000FF";
    public const float DefaultFillOpacity = 0.1f;
    public const float DefaultLineOpacity = 1f;
    /// <summary>
    /// An int, unlike the other widths, because IBaseMap.AddLineLayer takes its width as int? and
    /// uses this value as the default.
    /// </summary>
    public const int DefaultLineWidth = 1;
}
