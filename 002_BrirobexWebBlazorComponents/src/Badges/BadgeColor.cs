/*
 * Color choices for a badge; OpBadge maps each one to its own op-badge-color CSS class.
 */
namespace Brirobex.WebBlazor.Components.Badges
{
    public enum BadgeColor
    {
        Default,
        New,
        Info,
        Success,
        Warning,
        Error,
        Critical,
        Misc,
        Gray,
        Primary,
    }
}
