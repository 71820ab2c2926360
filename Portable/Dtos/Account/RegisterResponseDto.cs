/*
 * Returned from registration: whether login succeeded, and a user id that may be null.
 */
namespace Portable.Dtos.Account;

public class RegisterResponseDto
{
    public bool LoginSucceeded { get; set; }
    public long? UserId { get; set; }
}
