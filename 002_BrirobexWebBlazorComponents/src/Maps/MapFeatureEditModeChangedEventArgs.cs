/*
 * Immutable record carrying the new feature edit mode for change handlers.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    public sealed record MapFeatureEditModeChangedEventArgs(FeatureEditMode Mode);
}
