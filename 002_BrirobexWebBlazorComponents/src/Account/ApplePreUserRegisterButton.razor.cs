/*
 * Renders SsoButtonBase for Apple sign-up on behalf of a pre-user, building the route from
 * PreUserId and AuthCode. It forwards Disabled so the parent can block the button. The route is
 * rebuilt on every render, so new parameter values take effect on the next render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Account;

public class ApplePreUserRegisterButton : ComponentBase
{
    [Parameter, EditorRequired] public string AuthCode { get; set; }
    [Parameter, EditorRequired] public long PreUserId { get; set; }
    /// <summary>
    /// Defaults to false, which leaves the button enabled.
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SsoButtonBase>(0);
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_apple.svg");
        // Both required parameters go straight into the route, so the route depends on the values
        // the parent supplies.
        builder.AddComponentParameter(2, "ApiRoute", ApiRoutes.SsoAuth.PreUserRegister(SsoProvider.Apple, PreUserId, AuthCode));
        builder.AddComponentParameter(3, "Text", Resource.SignUpWithApple);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        builder.CloseComponent();
    }
}
