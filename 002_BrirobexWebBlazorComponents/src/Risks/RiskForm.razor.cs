/*
 * Code-behind for a tabbed risk edit form. It keeps a copy of the risk taken at initialization to
 * detect edits, validates through the tabbed form reference, and saves by either updating an
 * existing risk or creating one. A create goes to an internal or public endpoint, chosen by the
 * property's connection type. Cancel and convert-to-task first check for unsaved changes and ask
 * for confirmation through dialog references, and convert-to-task may save before navigating away.
 * The parent learns the outcome only through the OnCancel and OnSave callbacks.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;

using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;


namespace Brirobex.WebBlazor.Components.Risks;

public partial class RiskForm
{
    [Parameter]
    public EventCallback OnCancel { get; set; }

    [Parameter]
    public EventCallback OnSave { get; set; }

    [Parameter]
    public RiskModel Risk { get; set; }

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public long? NewlyConvertedTaskId { get; set; }

    [Parameter]
    public string ReturnUrl { get; set; }

    private FormTab _detailsTab;

    private FormTab _managementTab;

    private FormTab _actionTab;

    private FormTab _selectedTab;

    private TabbedForm _formRef;

    [Inject]
    private IErrorService ErrorService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IPropertyRiskService PropertyRiskService { get; set; }

    [Inject]
    private IPropertyService PropertyService { get; set; }

    private PropertyLocationDto _propertyLocationDto;

    private RiskModel _originalRisk;

    private bool _internalLoading;

    /// <summary>
    /// True when the current risk differs from the copy taken at initialization, or when it is a
    /// new risk, so a new risk counts as changed even if untouched.
    /// </summary>
    private bool HasChanges => Risk is not null && ((_originalRisk is not null && !Risk.EqualsForEdit(_originalRisk)) || Risk.IsNewRisk);

    private ConfirmationDialog _confirmDiscardChangesDialogRef;
    private UnsavedChangesDialog _confirmUnsavedDialogRef;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Snapshot taken once for HasChanges to compare against; Risk must already be set here,
        // since Copy is called on it without a null check.
        _originalRisk = Risk.Copy();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // This is a workaround for the radio button being checked even when not selected by default.
        // https://github.com/MudBlazor/MudBlazor/issues/5956
        if (firstRender)
        {
            await InvokeAsync(() => StateHasChanged());
        }
    }

    private async Task OnCancelClicked()
    {
        // With no edits the cancel goes straight to the parent; otherwise any answer other than
        // Yes keeps the user on the form.
        if (HasChanges)
        {
            var confirmationResult = await _confirmDiscardChangesDialogRef.Show();

            if (confirmationResult != ConfirmationDialog.DialogResult.Yes)
            {
                return;
            }
        }

        await OnCancel.InvokeAsync();
    }

    private async Task OnSaveClicked()
    {
        // OnSave is raised only after both validation and the service call succeed.
        if (await Save(Risk))
        {
            await OnSave.InvokeAsync();
        }
    }

    private async Task<bool> Save(RiskModel riskModel)
    {
        // A validation failure stops before any service call, so nothing is sent.
        if (!await _formRef.Validate())
        {
            return false;
        }

        return await SaveRisk(riskModel);
    }

    private async Task<bool> SaveRisk(RiskModel riskModel)
    {
        try
        {
            // Set and rendered before the awaited calls so the UI can show progress while the
            // request runs; the finally block clears it on every exit path.
            _internalLoading = true;
            await InvokeAsync(() => StateHasChanged());

            Response<RiskDto> response = null;

            // An update needs both IsNewRisk false and an Id; otherwise this is a create, and if
            // there is no property either, response stays null and the unknown-error branch below
            // reports it.
            if (!riskModel.IsNewRisk && riskModel.Id.HasValue)
            {
                var updateDto = await riskModel.ToUpdateDto();
                response = await PropertyRiskService.UpdateRisk(riskModel.Id.Value, updateDto);
            }
            // Create Risk
            else if (Risk.Property is not null)
            {
                var createDto = await riskModel.ToCreateDto();

                // Internal connections create through the company-scoped endpoint, which also
                // takes CompanyId; every other connection type uses the public endpoint.
                if (Risk.Property.CompanyFarmConnectionType == CompanyFarmConnectionType.Internal)
                {
                    response = await PropertyRiskService.CreateInternalRisk(Risk.Property.Id, CompanyId, createDto);
                }
                else
                {
                    response = await PropertyRiskService.CreatePublicRisk(Risk.Property.Id, createDto);
                }
            }

            // Handle API Errors / Show Success
            if (response?.ErrorCodes != null && response.ErrorCodes.Any())
            {
                // Any error code takes precedence over the content; the error service reports them
                // and the save counts as failed.
                ErrorService.HandleAnyErrors(response);
                _internalLoading = false;
                return false;
            }
            else if (response?.Content == null)
            {
                Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
                _internalLoading = false;
                return false;
            }

            // Fills Id only when it was empty, so a newly created risk takes the server's id.
            riskModel.Id ??= response.Content.Id;
            _internalLoading = false;
            Snackbar.Add(Resource.Saved, Severity.Success);
        }
        catch (Exception)
        {
            // The user is told of the failure, but the exception is rethrown, so callers see the
            // exception rather than a false result.
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            throw;
        }
        finally
        {
            _internalLoading = false;
        }

        return true;
    }

    private async Task ConvertToTaskClicked(CheckboxModel checkboxModel)
    {
        // Checklist items without an id cannot be converted, so the click does nothing.
        if (checkboxModel.Id == null)
        {
            return;
        }

        if (HasChanges)
        {
            var confirmationResult = await _confirmUnsavedDialogRef.Show(
                            string.Format(Resource.ConvertToTaskConfirmUnsavedDialogSubHeading),
                            string.Format(Resource.SaveAndConvert),
                            ButtonType.Primary);

            if (confirmationResult != ConfirmationDialog.DialogResult.Yes)
            {
                return;
            }

            // Save and convert: if validation or the save fails, the navigation is abandoned.
            var saveSuccess = await Save(Risk);
            if (!saveSuccess)
            {
                return;
            }
        }

        // A new risk reaches navigation only once the save above has filled its id from the server
        // response.
        if (Risk.Id.HasValue)
        {
            // Only allow linking to company if company id present in route (indicates navigated to this risk from a company, rather than a risk)
            long? companyId = CompanyId == 0 ? null : CompanyId;

            // CompanyId 0 is passed as null, so 0 becomes null while 42 is passed through; the
            // current page address goes along as the final argument.
            var uri = PageUrls.Tasks.ConvertCompanyRiskManagementActionToTask(Risk.Id.Value, checkboxModel.Id.Value, Risk.PropertyId, companyId, NavigationManager.Uri);

            // Passing false gives a normal client-side navigation rather than a forced full page
            // load.
            NavigationManager.NavigateTo(uri, false);
        }
    }
}
