/*
 * Repeats the four ContactDto fields rather than inheriting them, and adds an AcceptedMarketing
 * flag that defaults to false.
 */
namespace Portable.Dtos.Users;

public class CreatingKioskUserDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public bool AcceptedMarketing { get; set; }
}
