/*
 * Input for a pre-company: its name and a contact's full name, email, phone country code and
 * number, plus a note.
 */
namespace Portable.Dtos.Companies;

public class PreCompanyCreateDto
{
    public string CompanyName { get; set; }
    public string FullName { get; set; }
    public string Email { get; set; }
    public string PhoneCountryCode { get; set; }
    public string PhoneNumber { get; set; }
    public string Note { get; set; }
}
