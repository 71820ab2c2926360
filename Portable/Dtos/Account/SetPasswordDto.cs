/*
 * Pairs a PreUserId with an AuthCode.
 */
namespace Portable.Dtos.Account;

public class SetPasswordDto
{
    public long PreUserId { get; set; }
    public string AuthCode { get; set; }
}
