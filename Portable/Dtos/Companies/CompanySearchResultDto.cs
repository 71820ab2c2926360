/*
 * A company id and name entry, plus the company's logo image.
 */
using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

public class CompanySearchResultDto : CompanyNameDto
{
    public ImageDto Logo { get; set; }
}
