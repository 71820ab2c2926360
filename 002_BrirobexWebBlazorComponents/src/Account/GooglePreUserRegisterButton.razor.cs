/*
 * Renders the shared SSO button with the Google logo and sign-up label, aimed at a pre-user
 * registration route built from the Google provider, PreUserId and AuthCode, and lets the parent
 * disable it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Portable.Dtos;

using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Account;

public class GooglePreUserRegisterButton : ComponentBase
{
    /// <summary>
    /// AuthCode and PreUserId both go into the route, which is rebuilt on each render, so new
    /// parameter values take effect on the next render.
    /// </summary>
    [Parameter, EditorRequired] public string AuthCode { get; set; }
    [Parameter, EditorRequired] public long PreUserId { get; set; }
    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent(0, typeof(SsoButtonBase));
        builder.AddComponentParameter(1, "LogoImagePath", "sso/logo_google.svg");
        builder.AddComponentParameter(2, "ApiRoute", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ApiRoutes.SsoAuth.PreUserRegister(SsoProvider.Google, PreUserId, AuthCode)));
        builder.AddComponentParameter(3, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Brirobex.WebBlazor.Components.Resources.Resource.SignUpWithGoogle));
        // Forwarded unchanged; it defaults to false, so the button stays enabled unless the parent
        // sets it.
        builder.AddComponentParameter(4, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Disabled));
        builder.CloseComponent();
    }
}
#pragma warning restore 1591
