/*
 * Carries the email address for a forgotten-password request.
 */
namespace Portable.Dtos.Account;

public class ForgotPasswordDto
{
    public string Email { get; set; }
}
