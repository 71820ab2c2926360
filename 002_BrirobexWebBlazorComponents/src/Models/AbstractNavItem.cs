/*
 * Base data for a navigation entry: name, icon, chip text, a list of URL strings and a change
 * callback.
 */
namespace Brirobex.WebBlazor.Components.Models;

public abstract class AbstractNavItem
{
    public Action? OnChanged;
    public List<string> ActiveForUrls { get; set; } = [];
    public string? Icon { get; set; }
    public string? Name { get; set; }
    public string? ChipString { get; set; }
}
