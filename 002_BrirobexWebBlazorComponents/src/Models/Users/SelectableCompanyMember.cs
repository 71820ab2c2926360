/*
 * A selectable company member, identified by its membership id.
 */
namespace Brirobex.WebBlazor.Components.Models.Users;

public class SelectableCompanyMember : ISelectable
{
    public string? Name { get; set; }
    public bool Selected { get; set; }
    public long CompanyMembershipId { get; set; }
}
