/*
 * Pairs a property name and identifier with a selection flag for lists.
 */
namespace Brirobex.WebBlazor.Components.Models.Properties;

public class SelectablePropertyModel : ISelectable
{
    public string? Name { get; set; }

    public bool Selected { get; set; }

    public long PropertyId { get; set; }
}
