using System.ComponentModel;

namespace BriroBex.Portable.Common.Utils;

/// <summary>
/// The failures come first; from Ok on the password is accepted, and each later value is stronger.
/// </summary>
public enum PasswordStrength
{
    [Description("Enter a password.")]
    Invalid,
    [Description("Use at least 8 characters.")]
    TooShort,
    [Description("Add a capital letter.")]
    NoUpper,
    [Description("Add a small letter.")]
    NoLower,
    [Description("Add a number.")]
    NoNumber,
    [Description("Add a symbol.")]
    NoSpecial,
    [Description("Ok")]
    Ok,
    [Description("Good")]
    Good,
    [Description("Strong")]
    High,
    [Description("Very strong")]
    Best,
    [Description("Excellent")]
    Perfect
}
