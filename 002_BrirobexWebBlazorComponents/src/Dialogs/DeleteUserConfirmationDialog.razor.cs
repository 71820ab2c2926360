/*
 * Confirms and performs a user deletion: DeleteUser sends the user id from DeleteInfo to the
 * injected maintenance service and, on success, notifies the parent through UserDeleted, hides the
 * dialog and shows a success snackbar.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Portable.Dtos.SystemMaintenance;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class DeleteUserConfirmationDialog : ComponentBase
    {
        [Parameter] public bool IsVisible { get; set; }
        [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
        [Parameter] public DeleteUserConfirmationDto DeleteInfo { get; set; }
        [Parameter] public EventCallback UserDeleted { get; set; }

        private async Task DeleteUser()
        {
            // DeleteInfo must be set before this runs; a false result leaves the dialog open and
            // shows no message.
            if (await this.SystemService.DeleteUser(DeleteInfo.UserId))
            {
                await this.UserDeleted.InvokeAsync();
                this.IsVisible = false;

                this.Snackbar.Add("User successfully deleted", Severity.Success);
            }
        }

        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private ISystemMaintenanceService SystemService { get; set; }
    }
}
