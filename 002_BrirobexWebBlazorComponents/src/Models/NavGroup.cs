/*
 * A navigation entry that holds a list of NavItem entries and an alerts flag.
 */
namespace Brirobex.WebBlazor.Components.Models;

public class NavGroup : AbstractNavItem
{
    public List<NavItem> Items { get; init; } = null!;
    public bool HasAlerts { get; set; } = false;
}
