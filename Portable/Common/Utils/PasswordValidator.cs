using System.Linq;

namespace BriroBex.Portable.Common.Utils;

/// <summary>
/// A password needs at least 8 characters with a capital letter, a small letter and a number. Beyond that each
/// of a symbol, 12 or more characters, 16 or more and 20 or more makes it one step stronger.
/// </summary>
public class PasswordValidator : IPasswordValidator
{
    public PasswordStrength Validate(string password)
    {
        if (string.IsNullOrWhiteSpace(password))
        {
            return PasswordStrength.Invalid;
        }

        if (password.Length < 8)
        {
            return PasswordStrength.TooShort;
        }

        if (!password.Any(char.IsUpper))
        {
            return PasswordStrength.NoUpper;
        }

        if (!password.Any(char.IsLower))
        {
            return PasswordStrength.NoLower;
        }

        if (!password.Any(char.IsDigit))
        {
            return PasswordStrength.NoNumber;
        }

        var steps = (password.Any(c => !char.IsLetterOrDigit(c)) ? 1 : 0)
                    + (password.Length >= 12 ? 1 : 0)
                    + (password.Length >= 16 ? 1 : 0)
                    + (password.Length >= 20 ? 1 : 0);
        return PasswordStrength.Ok + steps;
    }
}
