/*
 * Shows a dropdown of every TaskVisibility value, with a hint that explains the current choice. A
 * pick goes straight to the parent through VisibilityChanged; the hint follows Visibility only
 * once the parent passes the new value back in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.DataEnums.Tasks;
using System;
using System.Linq;
using System.Net;

namespace Brirobex.WebBlazor.Components.Tasks;

public class TaskVisibilityControl : ComponentBase
{
    [Parameter]
    public EventCallback<TaskVisibility> VisibilityChanged { get; set; }

    [Parameter]
    public TaskVisibility Visibility { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string CompanyName { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexSelect<TaskVisibility>>(0);
        builder.AddComponentParameter(1, "Items", Enum.GetValues<TaskVisibility>().ToList());
        builder.AddComponentParameter(2, "SelectedItem", Visibility);
        builder.AddComponentParameter(3, "SelectedItemChanged", EventCallback.Factory.Create(this, VisibilityChanged));
        builder.AddComponentParameter(4, "Disabled", Disabled);
        // Items are labelled with the raw enum name.
        builder.AddComponentParameter(5, "ToStringFunc", new Func<TaskVisibility, string>(value => value.ToString()));
        builder.AddComponentParameter(6, "HintContent", (RenderFragment)(hintBuilder =>
        {
            // MarkupString renders the hint as raw HTML, which is why HintContent HTML-encodes the
            // company name before inserting it.
            hintBuilder.AddContent(7, new MarkupString(HintContent()));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Disabled takes precedence over any visibility. Company uses the owned hint with the encoded
    /// name only when CompanyName has non-whitespace text; every other value, Public included,
    /// falls to the public hint.
    /// </summary>
    private string HintContent()
    {
        if (Disabled)
        {
            return Resource.EditVisibilityHint;
        }

        return Visibility switch
        {
            TaskVisibility.Private => Resource.TaskVisibilityPrivateHint,
            TaskVisibility.Company => !string.IsNullOrWhiteSpace(CompanyName)
                ? string.Format(Resource.TaskVisibilityCompanyOwnedHint, WebUtility.HtmlEncode(CompanyName))
                : Resource.TaskVisibilityCompanyNotOwnedHint,
            _ => Resource.TaskVisibilityPublicHint
        };
    }
}
