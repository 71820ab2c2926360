/*
 * Renders the 500 page through the shared error template with the 500 code, name, image and a
 * localized apology line. When _isDebug is true, a second plain MudText with a debugging hint is
 * appended under the apology.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Templates;

namespace Brirobex.WebBlazor.Components.ErrorHandling;

public class ErrorPage500 : ComponentBase
{
    /// <summary>
    /// Forwarded to the template unchanged, which decides what navigation it implies.
    /// </summary>
    [Parameter]
    public bool GoBackTwice { get; set; }

    private bool _isDebug;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorPageTemplate>(0);
        builder.AddComponentParameter(1, "ErrorCode", Resource.Error500Code);
        builder.AddComponentParameter(2, "ErrorName", Resource.Error500Name);
        builder.AddComponentParameter(3, "ImagePath", ImagePath.Error500.Item1);
        builder.AddComponentParameter(4, "GoBackTwice", GoBackTwice);
        // Sequence numbers 11 to 13 belong only to the conditional block, so the renderer can tell
        // between renders whether the optional hint was added or removed.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(6);
            content.AddComponentParameter(7, "Typo", Typo.subtitle2);
            content.AddComponentParameter(8, "Class", "font-book");
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.SomethingBrokenAtOurEnd)));
            content.CloseComponent();

            if (_isDebug)
            {
                content.OpenComponent<MudText>(11);
                content.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "In debug this usually means that you need some migrations added or ran.")));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
