/*
 * Code-behind for an error page template that takes an error code, name, image path and child
 * content. It offers two navigation actions: one goes home through a NavigationManager extension,
 * and one goes back through browser history via a JavaScript interop wrapper.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Templates;

[SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
public partial class ErrorPageTemplate
{
    [Parameter] public string ErrorCode { get; set; }
    [Parameter] public string ErrorName { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string ImagePath { get; set; }
    [Parameter] public bool GoBackTwice { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private NavigationManager NavManager { get; set; }

    private void NavigateToHome()
    {
        NavManager.NavigateToHome();
    }

    private async Task NavigateBack()
    {
        // With GoBackTwice true the interop call receives 2, so history moves back two entries;
        // otherwise it moves back one.
        await JavaScriptMethods.GoBackBy(JsRuntime, GoBackTwice ? 2 : 1);
    }
}
