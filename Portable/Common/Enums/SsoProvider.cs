namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// The outside accounts a user can sign in with; the name is the provider's part of the sign-in route.
/// </summary>
public enum SsoProvider
{
    Google,
    Apple,
    Microsoft
}
