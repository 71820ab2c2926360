/*
 * Gives back a PasswordStrength value for a password.
 */
namespace BriroBex.Portable.Common.Utils;

public interface IPasswordValidator
{
    PasswordStrength Validate(string password);
}
