/*
 * Renders the shared SsoButtonBase with the Apple logo and sign-up text. It points the button at
 * the Apple SSO register route with the GetAccess return value. It takes no parameters of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Account;

public class AppleGetAccessButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SsoButtonBase>(0);
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_apple.svg");
        // SsoReturn.GetAccess is the only difference from AppleRegisterButton, which passes
        // SsoReturn.Register.
        builder.AddComponentParameter(2, "ApiRoute", ApiRoutes.SsoAuth.Register(SsoProvider.Apple, SsoReturn.GetAccess));
        builder.AddComponentParameter(3, "Text", Resource.SignUpWithApple);
        builder.CloseComponent();
    }
}
