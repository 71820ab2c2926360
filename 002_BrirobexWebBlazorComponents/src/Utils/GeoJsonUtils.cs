using Brirobex.WebBlazor.Components.Maps;

namespace Brirobex.WebBlazor.Components.Utils;

/// <summary>
/// Key names and factory helpers for the properties attached to GeoJSON features.
/// </summary>
internal static class GeoJsonUtils
{
    public static class Properties
    {
        public const string IdKey          = "id";
        public const string ColorKey       = "color";
        public const string ImageIdKey     = "image-id";
        public const string LineWidthKey   = "line-width";
        public const string LineColorKey   = "line-color";
        public const string LineOpacityKey = "line-opacity";
        public const string FillOpacityKey = "fill-opacity";

        /// <summary>
        /// Each factory pairs its fixed key with the given value, so callers never repeat the
        /// string key.
        /// </summary>
        public static GeoJsonProperty Id(string id) => new(IdKey, id);
        /// <summary>
        /// A null color is accepted and passed through unchanged as the property value.
        /// </summary>
        public static GeoJsonProperty Color(string? color) => new(ColorKey, color);
        public static GeoJsonProperty LineWidth(double lineWidth) => new(LineWidthKey, lineWidth);
        public static GeoJsonProperty LineColor(string? lineColor) => new(LineColorKey, lineColor);
        public static GeoJsonProperty ImageId(string? imageId) => new(ImageIdKey, imageId);
        public static GeoJsonProperty LineOpacity(double lineOpacity) => new(LineOpacityKey, lineOpacity);
        public static GeoJsonProperty FillOpacity(double fillOpacity) => new(FillOpacityKey, fillOpacity);
    }

    /// <summary>
    /// Keys for state flags, kept separate from stored feature properties; only selected has a
    /// factory, while hover is offered as a key alone.
    /// </summary>
    public static class StateProperties
    {
        public const string HoverKey    = "hover";
        public const string SelectedKey = "selected";
        
        public static GeoJsonProperty Selected(bool value) => new(SelectedKey, value);
    }
}
