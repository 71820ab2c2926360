/*
 * Code-behind for a Blazor form that edits a risk the parent owns. Date and time pickers share one
 * nullable date-time on the risk, and the two properties below merge their values into it.
 * Choosing a template overwrites the risk's content. Saving and converting a management action to
 * a task both validate the MudForm before raising the parent's save callback. Unsaved changes are
 * found by comparing EditingRisk with OriginalEditingRisk.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Nav;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Tasks;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Risk.RiskTemplates;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Dialogs;
using FieldIdentifier = Microsoft.AspNetCore.Components.Forms.FieldIdentifier;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class EditRiskForm
{
    /// <summary>
    /// Asked in ConvertToTaskClicked whether to save pending edits before leaving for the task
    /// page.
    /// </summary>
    private UnsavedChangesDialog _confirmUnsavedDialogRef;
    private MudDatePicker _autoEliminationPicker;
    private MudForm _riskFormRef;
    private NavigationLockPopUp _navigationLock;

    [Parameter]
    public RiskModel EditingRisk { get; set; }

    [Parameter]
    public RiskModel OriginalEditingRisk { get; set; }

    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public EventCallback OnCancelClicked { get; set; }

    [Parameter]
    public EventCallback OnSaveClickedAndFormValid { get; set; }

    [Parameter]
    public bool HasOtherChanges { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    /// <summary>
    /// The getter exposes only the day. The setter keeps the existing time of day: a stored value
    /// of day D at 14:30, given day E, becomes E at 14:30.
    /// </summary>
    private DateTime? RiskAutoEliminationDate
    {
        get => EditingRisk.AutoEliminationDateTime?.Date;
        set
        {
            var currentDate = EditingRisk.AutoEliminationDateTime?.Date;
            var newDate = value?.Date;

            // Same-day input is ignored, so the stored time is not rewritten.
            if (currentDate == newDate)
            {
                return;
            }

            // Clearing the date clears the time too, and a first date is stored with whatever time
            // the picker supplies.
            if (!value.HasValue || !EditingRisk.AutoEliminationDateTime.HasValue)
            {
                EditingRisk.AutoEliminationDateTime = value;
                return;
            }

            EditingRisk.AutoEliminationDateTime = value.Value.Date + EditingRisk.AutoEliminationDateTime.Value.TimeOfDay;
        }
    }

    private TimeSpan? RiskAutoEliminationTime
    {
        get => EditingRisk.AutoEliminationDateTime?.TimeOfDay;
        set
        {
            // While no date is set, time input is dropped, so a time cannot be chosen first.
            if (EditingRisk.AutoEliminationDateTime?.TimeOfDay == value || !EditingRisk.AutoEliminationDateTime.HasValue)
            {
                return;
            }

            // A null time with a date set makes the lifted addition null, clearing the whole
            // value.
            EditingRisk.AutoEliminationDateTime = EditingRisk.AutoEliminationDateTime.Value.Date + value;
        }
    }

    /// <summary>
    /// False when either model is null, so a missing original never reports changes.
    /// </summary>
    private bool FormHasChanges => EditingRisk != null
                                   && OriginalEditingRisk != null
                                   && !EditingRisk.EqualsForEdit(OriginalEditingRisk);

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    private async Task SaveClicked()
    {
        //save was clicked, only notify if the form is valid
        await _riskFormRef.Validate();

        // IsValid is read only after the awaited validation has run.
        if (_riskFormRef.IsValid)
        {
            await OnSaveClickedAndFormValid.InvokeAsync();
        }
    }

    /// <summary>
    /// RiskType.None counts as unselected; null means the value passes.
    /// </summary>
    private Func<RiskType, string> _riskTypeValidation = (type) => type == RiskType.None ? Resource.Required : null;

    private void OnTemplateSelected(RiskTemplateDto template)
    {
        EditingRisk.RiskType = template.Type;
        EditingRisk.Title = template.Title;
        EditingRisk.Description = template.Description;
        EditingRisk.Likelihood = template.Likelihood;
        EditingRisk.PotentialHarm = template.PotentialHarm;
        // Replaces the whole action list. The new checkboxes have no Id, so they cannot be
        // converted until saved.
        EditingRisk.ManagementActions.Checkboxes = template.Mitigations
            .Select(m => new CheckboxModel { Name = m.Description })
            .ToList();
    }

    private async Task ConvertToTaskClicked(CheckboxModel checkboxModel)
    {
        // An action without an Id has nothing to link the task to.
        if (!checkboxModel.Id.HasValue)
        {
            return;
        }

        //Require form validation before proceeding
        await _riskFormRef.Validate();

        // Invalid edits cannot be saved, so stay on the form rather than lose them.
        if (FormHasChanges && !_riskFormRef.IsValid)
        {
            return;
        }

        if (FormHasChanges && _riskFormRef.IsValid)
        {
            //confirm unsaved changes popup
            var confirmation = await _confirmUnsavedDialogRef.Show(subheading: string.Format(Resource.ConvertToTaskConfirmUnsavedDialogSubHeading), yesActionText: string.Format(Resource.SaveAndConvert));

            // Any answer other than Yes leaves the user on the form with edits intact.
            if (confirmation != ConfirmationDialog.DialogResult.Yes)
            {
                return;
            }

            //save because they want to go action
            await OnSaveClickedAndFormValid.InvokeAsync();
        }

        //navigate to task create page with the risk management action id

        if (EditingRisk.Id.HasValue)
        {
            if (_navigationLock != null)
            {
                // Lets this deliberate navigation pass without the unsaved-changes popup
                // intercepting it.
                _navigationLock.BypassForInternalNavigation = true;
            }

            // The task page receives the risk Id, the action Id and the property Id.
            NavigationManager.NavigateTo(PageUrls.Tasks.ConvertRiskManagementActionToTask(EditingRisk.Id.Value, checkboxModel.Id.Value, PropertyId));
        }
    }
}
