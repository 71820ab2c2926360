/*
 * Declares the parameters of an archive-task dialog. Each value and Changed pair follows Blazor's
 * naming for two-way @bind, so a parent can bind both the loading state and the visibility.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class ArchiveTaskDialog : ComponentBase
{
    [Parameter]
    public bool ArchiveTaskLoading { get; set; }
    [Parameter]
    public EventCallback<bool> ArchiveTaskLoadingChanged { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }
    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public EventCallback<MouseEventArgs> OnActionClicked { get; set; }
}
