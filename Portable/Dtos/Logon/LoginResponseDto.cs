/*
 * Reports whether the login succeeded and whether a reCAPTCHA is needed.
 */
namespace Portable.Dtos.Logon;

public class LoginResponseDto
{
    public bool LoginSucceeded { get; set; }
    public bool NeedsRecaptcha { get; set; }
}
