/*
 * What a sidebar shows: its navigation items and the type of widget box it uses.
 */
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Services;

public class SideBarContent
{
    public List<AbstractNavItem> NavItems { get; set; }
    
    public Nav.Widgets.WidgetBox.WidgetType WidgetType { get; set; }
}
