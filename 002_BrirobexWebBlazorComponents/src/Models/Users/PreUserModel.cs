
/*
 * Holds a user's full name, email and phone number; PhoneNumber starts as an empty instance.
 */
namespace Brirobex.WebBlazor.Components.Models.Users;

public class PreUserModel : ICreatablePreUser, IEditablePreUser
{
    public string? FullName { get; set; }
    public string? Email { get; set; }
    public PhoneNumber PhoneNumber { get; set; } = new PhoneNumber();
}
