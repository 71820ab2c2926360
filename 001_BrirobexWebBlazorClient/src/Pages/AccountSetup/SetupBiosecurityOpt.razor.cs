/*
 * A Blazor page in the account setup flow where the user decides whether monitoring companies may
 * record them. On init it records the current registration step and passes itself to the setup
 * helper through ISetupBiosecurityOptPage. Next compares the current approvals with the initial
 * ones, stores the outcome on the shared flow service and then navigates on. NotCompanyAdmin
 * offers a dialog that either emails selected company admins or skips ahead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.ComponentInterfaces;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Companies;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(RegisterLayout))]
[Route("/Setup/BiosecurityOpt")]
public partial class SetupBiosecurityOpt : ComponentBase, ISetupBiosecurityOptPage {
    [Inject] private IMonitorService MonitorService { get; set; } = default!;
    [Inject] private ICompanyService CompanyService { get; set; } = default!;
    [Inject] private IBiosecurityOptSetup BiosecurityOptSetup { get; set; } = default!;
    [Inject] private IAccountSetupFlowService AccountSetupFlowService { get; set; } = default!;
    [Inject] private IRegistrationState RegistrationState { get; set; } = default!;
    private ConfirmationDialog _confirmRecordingDialog = null!;
    private ConfirmationDialog _notCompanyAdminDialog = null!;

    private List<SelectableCompanyAdmin> _selectableAdmins = [];
    private bool _sendEmailClicked;

    /// <summary>
    /// Null-tolerant; false when the list is empty or no admin is ticked.
    /// </summary>
    private bool AnySelected => _selectableAdmins?.Any(a => a?.Selected ?? false) ?? false;

    protected override async Task OnInitializedAsync()
    {
        // The step is recorded before the setup helper runs.
        RegistrationState.CompletedStep = AccountSetupCompletedStep.BiosecurityOpt;
        await BiosecurityOptSetup.Setup(this);
        // Re-renders after setup has changed page state.
        await InvokeAsync(StateHasChanged);
    }

    private async Task Next()
    {
        // Captured up front so that an ApproveAll below can clear it.
        var anyUnapproved = BiosecurityOptSetup.GetUnapproved().Count > 0;

        // User might try to proceed without touching the toggle.
        if (!BiosecurityOptSetup.AnyCompaniesApprovedChanged() && anyUnapproved)
        {
            // Only Yes and No are handled; any other result falls through and continues with the
            // approvals as they stand.
            var confirmResult = await _confirmRecordingDialog.Show();

            if (confirmResult == ConfirmationDialog.DialogResult.Yes)
            {
                await BiosecurityOptSetup.ApproveAll();
                anyUnapproved = false;
            }
            else if (confirmResult == ConfirmationDialog.DialogResult.No)
            {
                return;
            }
        }

        var approvals = BiosecurityOptSetup.GetApproved();
        var initialApprovals = BiosecurityOptSetup.GetInitiallyApproved();

        AccountSetupFlowService.DoneBiosecurity = true;
        // Counts as opting in only when approvals grew. For example, 1 initially and 3 now gives
        // true, but swapping one approval for another (2 to 2) gives false.
        AccountSetupFlowService.OptedInMonitoringCompany = approvals.Count > initialApprovals.Count;
        AccountSetupFlowService.AnyUnapprovedMonitoringCompanies = anyUnapproved;

        if (AccountSetupFlowService.OptedInMonitoringCompany)
        {
            // Opting in moves the completed step on to ActivityOptIn.
            RegistrationState.CompletedStep = AccountSetupCompletedStep.ActivityOptIn;
        }

        await AccountSetupFlowService.NavigateToNextUrl();
    }

    public async Task NotCompanyAdmin(UserInfoDto user)
    {
        // Without an active company there are no admins to look up, so it returns without a dialog
        // or navigation.
        if (!user.ActiveCompanyId.HasValue)
        {
            return;
        }

        var companyAdmins = await CompanyService.GetCompanyAdminJobTitleDtos(user.ActiveCompanyId.Value);
        _selectableAdmins = companyAdmins.Select(ca => new SelectableCompanyAdmin(ca)).ToList();

        var result = await _notCompanyAdminDialog.Show();

        if (result == ConfirmationDialog.DialogResult.Yes)
        {
            _sendEmailClicked = true;
            // Only the admins the user ticked are emailed.
            List<long> companyAdminIds = _selectableAdmins.Where(a => a.Selected).Select(a => a.UserId).ToList();
            await MonitorService.EmailCompanyAdminsToEnableRecording(companyAdminIds);
            AccountSetupFlowService.SentBiosecurityOptInToCompanyAdmins = true;
        }
        else
        {
            // Declining ends the biosecurity step without sending any email.
            AccountSetupFlowService.DoneBiosecurity = true;
            await AccountSetupFlowService.NavigateToNextUrl();
        }
    }

    private async Task SentEmailDoneClicked()
    {
        // Closes the step after the send-email path, using the same flags and navigation as the
        // skip path.
        AccountSetupFlowService.DoneBiosecurity = true;
        await AccountSetupFlowService.NavigateToNextUrl();
    }
}
