/*
 * Holds a user's role names in a list that starts empty.
 */
namespace Brirobex.WebBlazor.Components.Models.Users;

public class UserRolesModel
{
    public List<string> Roles { get; set; } = new List<string>();
}
