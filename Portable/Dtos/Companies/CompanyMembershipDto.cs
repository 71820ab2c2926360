/*
 * A membership from the member's side: company name and logo, and its last change in UTC.
 */
using System;
using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

public class CompanyMembershipDto
{
    public long MembershipId { get; set; }
    public string CompanyName { get; set; }
    public ImageDto CompanyLogo { get; set; }
    public DateTime LastModifiedUtc { get; set; }
}
