/*
 * A navigation link; the constructor also adds its URL to the inherited ActiveForUrls list.
 */
namespace Brirobex.WebBlazor.Components.Models;

public class NavItem : AbstractNavItem
{
    public NavItem(string url, string name, string? icon = null)
    {
        Url = url;
        Name = name;
        Icon = icon;
        ActiveForUrls.Add(url);
    }
    /// <summary>
    /// Setting Url after construction does not update ActiveForUrls.
    /// </summary>
    public string Url { get; set; }

}
