/*
 * Renders a div that holds an ActiveCompanySwitcher only when more than one company is given,
 * passing both parameters through unchanged; with one company or none the div stays empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Components.Profile;

public class ActiveCompanyDisplay : ComponentBase
{
    [Parameter] public List<CompanyForSwitcherDto> Companies { get; set; }

    [Parameter] public CompanyForSwitcherDto ActiveCompany { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        if (Companies.Count > 1)
        {
            builder.OpenComponent<ActiveCompanySwitcher>(1);
            builder.AddComponentParameter(2, "ActiveCompany", ActiveCompany);
            builder.AddComponentParameter(3, "Companies", Companies);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
