/*
 * Carries an email, a new password and a reset code.
 */
namespace Portable.Dtos.Account.Identity;

public class ResetPasswordDto
{
    public string Email { get; set; }
    public string NewPassword { get; set; }
    public string ResetCode { get; set; }
}
