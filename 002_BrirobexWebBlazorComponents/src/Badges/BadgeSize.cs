/*
 * Badge sizes; OpBadge's default switch arms make Medium render exactly like Sm.
 */
namespace Brirobex.WebBlazor.Components.Badges
{
    public enum BadgeSize
    {
        Xs,
        Sm,
        Md,
        Medium
    }
}
