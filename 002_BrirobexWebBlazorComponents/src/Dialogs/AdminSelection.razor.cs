/*
 * Toggles a bound company admin's selection on click and reports the changed admin to the parent.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Models.Users;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class AdminSelection
{
    [Parameter]
    public SelectableCompanyAdmin CompanyAdmin { get; set; } = null!;
    [Parameter]
    public EventCallback<SelectableCompanyAdmin> OnSelectedChanged { get; set; }

    private void Clicked() 
    {
        CompanyAdmin.Selected = !CompanyAdmin.Selected;
        // The callback's task is discarded, so Clicked returns without waiting for the parent's
        // handler.
        _ = OnSelectedChanged.InvokeAsync(CompanyAdmin);
    }
}
