/*
 * Carries an email and a token for a link login.
 */
namespace Portable.Dtos.Logon;

public class LinkLoginDto
{
    public string Email { get; set; }
    public string Token { get; set; }
}
