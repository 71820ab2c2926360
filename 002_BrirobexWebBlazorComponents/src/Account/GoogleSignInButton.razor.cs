/*
 * Renders the shared SSO button with the Google logo and sign-in label, aimed at the API login
 * route for Google with the SignInRegister return mode.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Portable.Dtos;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Account;

public class GoogleSignInButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent(0, typeof(SsoButtonBase));
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_google.svg");
        // Login with SignInRegister, where the Google register buttons call Register; the label
        // also switches from sign-up to sign-in text.
        builder.AddComponentParameter(2, "ApiRoute", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ApiRoutes.SsoAuth.Login(SsoProvider.Google, SsoReturn.SignInRegister)));
        builder.AddComponentParameter(3, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Brirobex.WebBlazor.Components.Resources.Resource.SignInWithGoogle));
        builder.CloseComponent();
    }
}
#pragma warning restore 1591
