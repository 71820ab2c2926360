/*
 * Extends the basic user profile with an optional email address.
 */
using Portable.Dtos.Images;
namespace Brirobex.WebBlazor.Components.Models;

public class UserProfileModel : BasicUserProfileModel
{
    public string? Email { get; set; }
}
