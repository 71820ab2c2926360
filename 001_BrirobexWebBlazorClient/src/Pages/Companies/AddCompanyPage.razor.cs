/*
 * Renders the add-company screen inside the setup layout as a page title from the AddCompany
 * resource, followed by the wizard component, which receives no parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Companies.Wizard;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Layout(typeof(SetupLayout))]
[Route("/AddCompany")]
public class AddCompanyPage : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.AddCompany);
        builder.CloseComponent();

        // Sequence numbers only need to stay constant for each call site, so skipping 2 has no
        // effect.
        builder.OpenComponent<AddCompanyWizard>(3);
        builder.CloseComponent();
    }
}
