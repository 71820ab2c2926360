/*
 * Identifies a contact by nullable user id, nullable pre-user id, or email.
 */
namespace Portable.Dtos.Companies;

public class ContactProxyUserDto
{
    public long? UserId { get; set; }
    public long? PreUserId { get; set; }
    public string Email { get; set; }
}
