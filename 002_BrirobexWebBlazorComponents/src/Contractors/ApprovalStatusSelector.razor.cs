/*
 * Renders a dropdown menu for changing a contractor's approval status. The menu's trigger is an
 * ApprovalStatusButton showing the current status, and the menu itself offers Approved and
 * Rejected. Picking an option sets Contractor.Status on the shared DTO straight away, then asks
 * the company contractor service to save it. If the service returns error codes or throws, the
 * previous status is put back.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Cards;
using Portable.Dtos.Contractors;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using System;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Contractors;

public class ApprovalStatusSelector : ComponentBase
{
    #region Variables

    private bool _isOpen = false;

    #endregion

    #region Injected services

    [Inject]
    private IErrorService ErrorService { get; set; }

    [Inject]
    private ICompanyContractorService CompanyContractorService { get; set; }

    #endregion

    #region Parameters

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public ContractorDto Contractor { get; set; }

    #endregion

    #region Rendering

    /// <summary>
    /// Contractor must be set before the first render, because both the trigger and the options
    /// read Contractor.Status and a null Contractor throws here. The sequence numbers are fixed
    /// literals so the diff stays stable across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenComponent<MudMenu>(1);
        builder.AddAttribute(2, "TransformOrigin", Origin.TopCenter);
        builder.AddAttribute(3, "AnchorOrigin", Origin.BottomCenter);
        builder.AddAttribute(4, "ActivatorContent", (RenderFragment)(activator =>
        {
            activator.OpenComponent<ApprovalStatusButton>(5);
            activator.AddAttribute(6, "OnClick", EventCallback.Factory.Create(this, () => { _isOpen = !_isOpen; }));
            activator.AddAttribute(7, "Status", Contractor.Status);
            activator.CloseComponent();
        }));
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(9, "div");
            content.AddAttribute(10, "class", "d-flex flex-column gap-2 px-2");
            content.AddAttribute(11, "Style", "min-width: 150px");

            content.OpenComponent<ApprovalStatusButton>(12);
            content.AddAttribute(13, "Status", ApprovalStatus.Approved);
            // IsSelected highlights the option that matches the current status. For example, with
            // Contractor.Status equal to Approved, only this first option is marked selected.
            content.AddAttribute(14, "IsSelected", Contractor.Status == ApprovalStatus.Approved);
            content.AddAttribute(15, "OnClick", EventCallback.Factory.Create(this, () => { ContractorStatusSelected(ApprovalStatus.Approved); }));
            content.CloseComponent();

            content.OpenComponent<ApprovalStatusButton>(16);
            content.AddAttribute(17, "Status", ApprovalStatus.Rejected);
            content.AddAttribute(18, "IsSelected", Contractor.Status == ApprovalStatus.Rejected);
            content.AddAttribute(19, "OnClick", EventCallback.Factory.Create(this, () => { ContractorStatusSelected(ApprovalStatus.Rejected); }));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// async void, because the menu click callbacks call it fire-and-forget. Exceptions from the
    /// awaited call are caught here and undo the change.
    /// </summary>
    private async void ContractorStatusSelected(ApprovalStatus newStatus)
    {
        // The old value is captured before the change so that both failure paths below can restore
        // it.
        var oldStatus = Contractor.Status;

        // This is assigned before the first await, so the re-render that EventCallback performs
        // after the click handler returns already shows the new status.
        Contractor.Status = newStatus;

        try
        {
            var response = await CompanyContractorService.UpdateContractorApprovalStatus(CompanyId, Contractor.Id, newStatus);

            // A response with any error codes counts as a failure even though no exception was
            // thrown. The errors go to ErrorService and the status is reverted.
            if (response.ErrorCodes.Any()) 
            { 
                ErrorService.HandleAnyErrors(response);
                Contractor.Status = oldStatus;
            }
        }
        catch (Exception)
        {
            // Exceptions are swallowed after reverting the status, so no error is surfaced from
            // this path.
            Contractor.Status = oldStatus;
        }
    }

    #endregion
}
