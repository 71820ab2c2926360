/*
 * Renders a Cancel button and a Save button side by side. The row is centred on small screens and
 * right-aligned from the md breakpoint up. Each click is forwarded to the matching parent
 * callback, and the Cancel button comes first in the markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Shared;

public class SaveOrCancelActions : ComponentBase
{
    [Parameter] public bool IsSaving { get; set; }
    [Parameter] public EventCallback Save { get; set; }
    [Parameter] public EventCallback Cancel { get; set; }
    [Parameter] public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Class is added after a trailing space. A null Class concatenates as empty, so only the
        // fixed classes remain.
        builder.AddAttribute(1, "class", "d-flex align-center justify-center justify-md-end flex-wrap gap-4 py-4 " + Class);

        builder.OpenComponent<BrirobexButton>(2);
        builder.AddAttribute(3, "Type", ButtonType.Secondary);
        builder.AddAttribute(4, "Width", "130px");
        // Adapts the parameterless Cancel callback to the MouseEventArgs callback the button
        // expects. The mouse arguments are not passed on.
        builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, Resource.Cancel)));
        builder.CloseComponent();

        // Save has no Type attribute, so it uses BrirobexButton's default style. Only Save is
        // disabled while IsSaving is true, and Cancel stays clickable.
        builder.OpenComponent<BrirobexButton>(9);
        builder.AddAttribute(10, "Width", "130px");
        builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
        builder.AddAttribute(12, "Disabled", IsSaving);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(14, Resource.Save)));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
