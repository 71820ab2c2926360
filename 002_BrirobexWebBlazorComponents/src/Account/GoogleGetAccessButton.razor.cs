/*
 * Renders the shared SSO button with the Google logo and sign-up label, aimed at the API register
 * route for Google with the GetAccess return mode used by the get-access sign-up form that hosts
 * it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Portable.Dtos;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Account;

public class GoogleGetAccessButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent(0, typeof(SsoButtonBase));
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_google.svg");
        // Uses Register, where GoogleSignInButton uses Login with SignInRegister; the return mode
        // is what sets it apart from GoogleRegisterButton.
        builder.AddComponentParameter(2, "ApiRoute", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ApiRoutes.SsoAuth.Register(SsoProvider.Google, SsoReturn.GetAccess)));
        builder.AddComponentParameter(3, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Brirobex.WebBlazor.Components.Resources.Resource.SignUpWithGoogle));
        builder.CloseComponent();
    }
}
#pragma warning restore 1591
