/*
 * Renders the shared SSO button for Apple sign-in, passing it the Apple logo path, the localized
 * sign-in label, and an API login route built for the Apple provider with the sign-in-or-register
 * return mode.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Account;

public class AppleSignInButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent(0, typeof(SsoButtonBase));
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_apple.svg");
        // The route is built again on every render; TypeCheck returns the value unchanged and only
        // fixes its expected type.
        builder.AddComponentParameter(2, "ApiRoute", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ApiRoutes.SsoAuth.Login(BriroBex.Portable.Common.Enums.SsoProvider.Apple, BriroBex.Portable.Common.Enums.SsoReturn.SignInRegister)));
        builder.AddComponentParameter(3, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Brirobex.WebBlazor.Components.Resources.Resource.SignInWithApple));
        builder.CloseComponent();
    }
}
#pragma warning restore 1591
