/*
 * A user with names, a full name, profile image, active company name and two admin flags; FullName
 * is a separate field, not built from the first and last names.
 */
using Portable.Dtos.Images;

namespace Portable.Dtos.User;

public class IncidentManagerDto
{
    public long UserId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string FullName { get; set; }
    public ImageDto ProfileImage { get; set; }
    public string ActiveCompanyName { get; set; }
    public bool IsCompanyAdmin { get; set; }
    public bool IsPropertyAdminForPropertyIncident { get; set; }
}
