namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// How a login link is sent; EmailAddress is a synonym of Email.
/// </summary>
public enum ContactMethod
{
    Email,
    EmailAddress = Email
}
