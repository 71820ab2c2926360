/*
 * Routed page that draws only the network Contractors component and passes the CompanyId route
 * value through as that component's CompanyId parameter. It keeps no state of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Client.Pages.Contractors;

[Route("/companies/{CompanyId:long}/contractors")]
public class ContractorListPage : ComponentBase
{
    [Parameter] public long CompanyId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Brirobex.WebBlazor.Components.Network.Contractors>(0);
        builder.AddComponentParameter(1, "CompanyId", CompanyId);
        builder.CloseComponent();
    }
}
