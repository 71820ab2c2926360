/*
 * Renders the shared SSO button with the Google logo and sign-up label, aimed at the API register
 * route for Google with the Register return mode.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Portable.Dtos;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Account;

public class GoogleRegisterButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent(0, typeof(SsoButtonBase));
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_google.svg");
        // The same provider and route as GoogleGetAccessButton; only the return mode, Register
        // instead of GetAccess, differs.
        builder.AddComponentParameter(2, "ApiRoute", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ApiRoutes.SsoAuth.Register(SsoProvider.Google, SsoReturn.Register)));
        builder.AddComponentParameter(3, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Brirobex.WebBlazor.Components.Resources.Resource.SignUpWithGoogle));
        builder.CloseComponent();
    }
}
#pragma warning restore 1591
