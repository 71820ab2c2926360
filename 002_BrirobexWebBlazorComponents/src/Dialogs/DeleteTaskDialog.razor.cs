/*
 * Holds the parameters of a delete-task dialog: loading and visibility flags with change
 * callbacks, and a callback for the action click.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class DeleteTaskDialog : ComponentBase
    {
        [Parameter] public bool DeleteTaskLoading { get; set; }
        [Parameter] public EventCallback<bool> DeleteTaskLoadingChanged { get; set; }
        [Parameter] public bool IsVisible { get; set; }
        [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnActionClicked { get; set; }
    }
}
