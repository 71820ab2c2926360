/*
 * First and last names, an email address and a company name for one user.
 */
namespace Portable.Dtos;

public class UserDisambiguationDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string EmailAddress { get; set; }
    public string CompanyName { get; set; }
}
