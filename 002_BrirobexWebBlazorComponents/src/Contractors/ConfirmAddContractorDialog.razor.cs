/*
 * Adds the auto-filled company as a contractor of ForCompanyId, then closes the dialog.
 * SaveChanges looks up the company's proxy id and sends an add request. It then either hands
 * errors to the error service, or shows a success snackbar and raises OnContractorAdded with the
 * bound document and the new contractor. Either way, IsVisible is set to false and pushed back
 * through IsVisibleChanged, so a two-way bound parent sees the dialog close.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Contractors;
using System.Web;

namespace Brirobex.WebBlazor.Components.Contractors;

public partial class ConfirmAddContractorDialog : ComponentBase
{
    [Parameter] public long ForCompanyId { get; set; }

    [Parameter] public bool Loading { get; set; }

    [Parameter]
    public EventCallback<(CompanyDocumentDto Document, ContractorDto Contractor)> OnContractorAdded { get; set; }

    [Parameter] public CompanyNameDto? AutoFillCompany { get; set; }

    [Parameter] public CompanyDocumentDto DocumentDto { get; set; }

    [Parameter] public bool IsVisible { get; set; }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; }

    [Inject] private ICompanyService CompanyService { get; set; }

    [Inject] private IErrorService ErrorService { get; set; }

    [Inject] private ICompanyContractorService CompanyContractorService { get; set; }

    private async Task SaveChanges()
    {
        Loading = true;
        // AutoFillCompany must be set before saving; if it is null, this line throws a
        // NullReferenceException.
        var contractorCompanyId = await CompanyService.GetProxyCompanyIdFromCompanyId(AutoFillCompany!.Id);
        var contractorDto = new AddContractorDto
        {
            InvitingCompanyId = ForCompanyId,
            ContractorProxyCompanyId = contractorCompanyId
        };

        var result = await CompanyContractorService.AddContractor(contractorDto);

        // Loading is cleared before the branch, so both the error path and the success path end
        // with it false.
        Loading = false;
        if (result.ErrorCodes.Any())
            ErrorService.HandleAnyErrors(result);
        else
        {
            Snackbar.Add(Resource.ContractorAdded, Severity.Success);
            // With no error codes, Content is taken to hold the added contractor.
            await OnContractorAdded.InvokeAsync((DocumentDto, result.Content!));
        }

        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
    }
}
