/*
 * A named item with a settable selected flag.
 */
namespace Brirobex.WebBlazor.Components.Models;

public interface ISelectable
{
    string Name { get; set; }
    bool Selected { get; set; }
}
