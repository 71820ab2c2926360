/*
 * Renders the 403 page by filling the shared error template with the 403 code, name and image and
 * one localized message line. GoBackTwice is passed through unchanged, so the template alone
 * decides what it does.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Templates;

namespace Brirobex.WebBlazor.Components.ErrorHandling;

public class ErrorPage403 : ComponentBase
{
    [Parameter]
    public bool GoBackTwice { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorPageTemplate>(0);
        builder.AddComponentParameter(1, "ErrorCode", Resource.Error403Code);
        builder.AddComponentParameter(2, "ErrorName", Resource.Error403Name);
        builder.AddComponentParameter(3, "ImagePath", ImagePath.Error403.Item1);
        builder.AddComponentParameter(4, "GoBackTwice", GoBackTwice);
        // The template's ChildContent carries the page body, here one subtitle-styled MudText
        // holding the access-denied text.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(6);
            content.AddComponentParameter(7, "Typo", Typo.subtitle2);
            content.AddComponentParameter(8, "Class", "font-book");
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.YouDontHaveAccessToThisPage)));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
