/*
 * A selectable company admin entry. The parameterless constructor leaves every field unset. The
 * DTO constructor copies the user id, job title, profile image and name, and leaves Selected
 * false.
 */
using Portable.Dtos.Companies;
using Portable.Dtos.Images;

namespace Brirobex.WebBlazor.Components.Models.Users;

public class SelectableCompanyAdmin : ISelectable
{
    public long UserId { get; set; }
    public string? JobTitle { get; set; }
    public ImageDto? ProfileImage { get; set; }
    public string? Name { get; set; }
    public bool Selected { get; set; }

    public SelectableCompanyAdmin()
    {
    }

    public SelectableCompanyAdmin(CompanyAdminJobTitleDto admin)
    {
        UserId = admin.UserId;
        JobTitle = admin.JobTitle;
        ProfileImage = admin.ProfileImage;
        Name = admin.Name;
    }
}
