/*
 * Carries an email, a reset token and the new password entered twice.
 */
namespace Portable.Dtos.Account;

public class ResetPasswordDto
{
    public string Email { get; set; }
    public string Token { get; set; }
    public string NewPassword { get; set; }
    public string ConfirmPassword { get; set; }
}
