/*
 * Names and a phone number, plus a nullable UserIdMatchedByEmail.
 */
namespace Portable.Dtos.User;

public class PreUserDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PhoneNumber { get; set; }
    public long? UserIdMatchedByEmail { get; set; }
}
