using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

/// <summary>
/// A company admin as offered for selection, with the job title they hold in the company.
/// </summary>
public class CompanyAdminJobTitleDto
{
    public long UserId { get; set; }
    public string Name { get; set; }
    public string JobTitle { get; set; }
    public ImageDto ProfileImage { get; set; }
}
