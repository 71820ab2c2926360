/*
 * Picks a user with one string, UserIdOrEmail, which may hold either form.
 */
namespace Portable.Dtos.User;

public class UserSelectionDto
{
    public string UserIdOrEmail { get; set; }
}
