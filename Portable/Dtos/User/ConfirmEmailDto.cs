/*
 * Carries a single Token string, null until set.
 */
namespace Portable.Dtos.User;

public class ConfirmEmailDto
{
    public string Token { get; set; }
}
