/*
 * Sign-on errors with their messages as Descriptions. UserCancel and ExecutionCanceled are
 * separate values that show the same cancelled text.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums;

public enum SsoError
{
    [Description("This account is already in use.")]
    AccountAlreadyInUse,
    [Description("An account with this email already exists.")]
    EmailAlreadyExists,
    [Description("An account already exists for this sign-in.")]
    Register_AccountExists,
    [Description("Signing in was cancelled.")]
    UserCancel,
    [Description("Signing in was cancelled.")]
    ExecutionCanceled
}
