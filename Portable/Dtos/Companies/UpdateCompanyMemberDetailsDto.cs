/*
 * New full name, job title and phone number for a company member.
 */
namespace Portable.Dtos.Companies;

public class UpdateCompanyMemberDetailsDto
{
    public string FullName { get; set; }
    public string JobTitle { get; set; }
    public string PhoneNumber { get; set; }
}
