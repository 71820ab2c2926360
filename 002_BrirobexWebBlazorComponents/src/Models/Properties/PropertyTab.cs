/*
 * Describes one property tab: its title, link, visibility, lock state and optional badge count.
 */
namespace Brirobex.WebBlazor.Components.Models.Properties;

public class PropertyTab
{
    public string Title { get; set; } = null!;

    public string Url { get; set; } = null!;

    public bool IsVisible { get; set; }

    public bool IsUnlocked { get; set; }

    public int? BadgeCount { get; set; }
    /// <summary>
    /// A null, zero or negative count hides the badge.
    /// </summary>
    public bool ShowBadge => BadgeCount.GetValueOrDefault() > 0;
}
