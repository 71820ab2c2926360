/*
 * Lists four wordings for the Google sign-in button, numbered 0–3.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum GoogleSignInButtonText
{
    SignIn,

    SignInWith,

    SignUpWith,

    ContinueWith
}
