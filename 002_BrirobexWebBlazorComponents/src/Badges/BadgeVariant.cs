/*
 * Badge style variants; OpBadge's VariantClass has no arm for Outlined, so it falls to
 * op-badge-primary like Primary.
 */
namespace Brirobex.WebBlazor.Components.Badges
{
    public enum BadgeVariant
    {
        Primary,
        Secondary,
        
        [Obsolete("Outlined badges are no longer used. Need to build a new component for chip dropdown.")]
        Tertiary,
        Outlined,
    }
}
