/*
 * Fetches one visitor's details for a property and user when the component first initializes, then
 * asks for a re-render.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Documents;

namespace Brirobex.WebBlazor.Components.Visitors;

public partial class VisitorsDetails : ComponentBase
{
    [Parameter] public long PropertyId { get; set; }
    [Parameter] public long UserId { get; set; }
    [Parameter] public Action Close { get; set; }
    [Inject] private IVisitorService VisitorService { get; set; }
    private VisitorDetailsDto _visitor;

    protected override async Task OnInitializedAsync()
    {
        // Until this returns, _visitor stays null.
        _visitor = await VisitorService.VisitorDetails(PropertyId, UserId);
        await InvokeAsync(StateHasChanged);
    }
}
