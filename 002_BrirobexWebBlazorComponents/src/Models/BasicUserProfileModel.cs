/*
 * Holds a user's id with an optional display name and profile image.
 */
using Portable.Dtos.Images;
namespace Brirobex.WebBlazor.Components.Models;

public class BasicUserProfileModel
{
    public long UserId { get; set; }
    public string? UserDisplayName { get; set; }
    public ImageDto? ProfileImage { get; set; }
}
