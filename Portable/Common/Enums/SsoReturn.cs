namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// Which page a single sign-on round trip returns to.
/// </summary>
public enum SsoReturn
{
    SignInRegister,
    Register,
    GetAccess
}
