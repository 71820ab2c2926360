/*
 * Shows whether the user has an active company: a status image, a headline, a hint line and an
 * add-company button. One derived flag, HasActiveCompany, picks the image file, a muted text style
 * and which resource strings appear. The button is rendered in both states and always navigates to
 * the add-company page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Companies;

public class ActiveCompanyStatusView : ComponentBase
{
    [Parameter]
    public string ActiveCompanyName { get; set; }

    /// <summary>
    /// Null and empty names both count as "no company", so a parent can pass either one to get the
    /// empty state.
    /// </summary>
    private bool HasActiveCompany => !String.IsNullOrEmpty(ActiveCompanyName);

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// The sequence numbers are fixed constants so the renderer can match frames between renders.
    /// Each call site needs its own number, and it must not be computed at runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column align-center gap-8 py-16 px-4");
        builder.AddAttribute(2, "b-f3jfz1r5tm");
        builder.OpenElement(3, "img");
        // Builds the path from a fixed folder plus a file name. A name such as "Acme" picks
        // active_companies_circle.svg, while null or "" picks empty_companies_circle.svg.
        builder.AddAttribute(4, "src", "./_content/Brirobex.WebBlazor.Components/images/" + (HasActiveCompany ? "active_companies_circle.svg" : "empty_companies_circle.svg"));
        builder.AddAttribute(5, "alt", Resource.NavCompany);
        builder.AddAttribute(6, "b-f3jfz1r5tm");
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n    ");
        builder.OpenElement(8, "div");
        // Only the empty state adds is-light-text. With a company the value is "status-text " with
        // a trailing space, which browsers ignore.
        builder.AddAttribute(9, "class", "status-text " + (HasActiveCompany ? "" : "is-light-text"));
        builder.AddAttribute(10, "b-f3jfz1r5tm");
        builder.OpenComponent<ResponsiveText>(11);
        builder.AddComponentParameter(12, "Typo", Typo.h3);
        builder.AddComponentParameter(13, "InvertTypo", Typo.h4);
        builder.AddComponentParameter(14, "Breakpoint", Breakpoint.MdAndUp);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            // A space is inserted between the localized prefix and the name, giving, for example,
            // the prefix, a space, then "Acme".
            contentBuilder.AddContent(16, HasActiveCompany ? Resource.YourActiveCompanyIs + " " + ActiveCompanyName : Resource.YouHaveNoCompanies);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(17, "\r\n        ");
        builder.OpenComponent<ResponsiveText>(18);
        builder.AddComponentParameter(19, "Typo", Typo.h5);
        builder.AddComponentParameter(20, "InvertTypo", Typo.h6);
        builder.AddComponentParameter(21, "Breakpoint", Breakpoint.MdAndUp);
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.AddContent(23, HasActiveCompany ? Resource.IfYouNeedCompanyAccess : Resource.OnceYouAddACompany);
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(24, "\r\n    ");
        builder.OpenComponent<BrirobexButton>(25);
        // The relative "addcompany" is resolved against the app's base URI, using client-side
        // navigation (forceLoad false) and adding a history entry (replace false).
        builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => NavigationManager.NavigateTo("addcompany", false, false)));
        builder.AddComponentParameter(27, "Size", ButtonSize.Xl);
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.AddContent(29, Resource.AddCompany);
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
