/*
 * Result of a web sign-in: a success flag, error text, the user's email and names, and a protected
 * data string.
 */
namespace Portable.Dtos.Authentication;

public class WebAuthenticatorResponse
{
    public bool Success { get; set; }
    public string Error { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string ProtectedData { get; set; }
}
