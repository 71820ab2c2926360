/*
 * Carries the login email, password, remember-me flag and a reCAPTCHA response.
 */
namespace Portable.Dtos.Logon;

public class LoginRequestDto
{
    public string Email { get; set; }
    public string Password { get; set; }
    public bool RememberMe { get; set; }
    public string RecaptchaResponse { get; set; }
}
