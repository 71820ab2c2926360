using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Models.Users;

/// <summary>
/// Contact details of a user that is being created, e.g. at the kiosk.
/// </summary>
public interface ICreatablePreUser
{
    string FullName { get; set; }
    string Email { get; set; }
    PhoneNumber PhoneNumber { get; set; }
}
