/*
 * Renders SsoButtonBase with the Apple logo and sign-up text, pointed at the Apple SSO register
 * route with SsoReturn.Register. The return value is its only difference from
 * AppleGetAccessButton.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Account;

public class AppleRegisterButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SsoButtonBase>(0);
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_apple.svg");
        builder.AddComponentParameter(2, "ApiRoute", ApiRoutes.SsoAuth.Register(SsoProvider.Apple, SsoReturn.Register));
        builder.AddComponentParameter(3, "Text", Resource.SignUpWithApple);
        builder.CloseComponent();
    }
}
