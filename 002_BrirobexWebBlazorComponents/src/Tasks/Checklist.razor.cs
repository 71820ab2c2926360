/*
 * Renders a task checklist in one of three forms, chosen by ChecklistType: linked subtasks for
 * ConvertedActions, follow-up checkboxes for FollowUpActions, or template checkboxes for Template.
 * The Subtasks and Checkboxes lists are the parent's own list objects and are changed in place
 * when items are added, removed or unlinked, after which the parent is told through
 * ChecklistUpdated or SubtasksUpdated. Each child item reports back through callbacks built here
 * that lead into AddNewItem, RemoveCheckbox, UnlinkSubtask or ChecklistItemChanged. Unlinking a
 * subtask first asks for confirmation through a dialog rendered at the top of the tree, then calls
 * the task or property-risk service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Tasks;

public class Checklist : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private ITaskService TaskService { get; set; } = null!;
    [Inject]
    private IIncidentService IncidentService { get; set; } = null!;
    [Inject]
    private IPropertyRiskService PropertyRiskService { get; set; } = null!;

    [Parameter]
    public List<SubtaskModel> Subtasks { get; set; } = [];
    [Parameter]
    public List<CheckboxModel> Checkboxes { get; set; } = [];
    [Parameter]
    public bool ShowActions { get; set; }
    [Parameter]
    public bool Readonly { get; set; }
    [Parameter]
    public long? TaskId { get; set; }
    [Parameter]
    public long? RiskId { get; set; }
    [Parameter]
    public long? PropertyId { get; set; }
    [Parameter]
    public long? NewlyConvertedTaskId { get; set; }
    [Parameter]
    public TaskChecklistType ChecklistType { get; set; }
    /// <summary>
    /// Raised after a checkbox is added, removed or changed; it carries no data, so the parent
    /// reads the current state from its own Checkboxes list.
    /// </summary>
    [Parameter]
    public EventCallback ChecklistUpdated { get; set; }
    [Parameter]
    public EventCallback<CheckboxModel> OnChecklistItemChanged { get; set; }
    [Parameter]
    public EventCallback SubtasksUpdated { get; set; }
    [Parameter]
    public EventCallback<CheckboxModel> ConvertToTaskClicked { get; set; }

    /// <summary>
    /// Set by the reference-capture step during rendering; the dialog is emitted before any item,
    /// so it is set before any item's remove button can reach UnlinkSubtask.
    /// </summary>
    private ConfirmationDialog _confirmationDialogRef = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenComponent<ConfirmationDialog>(2);
        builder.AddComponentParameter(3, "Heading", Resource.UnlinkActionConfirmationDialogHeading);
        builder.AddComponentParameter(4, "Subheading", Resource.UnlinkActionConfirmationDialogSubHeading);
        builder.AddComponentParameter(5, "YesActionButtonType", ButtonType.Destructive);
        builder.AddComponentParameter(6, "YesActionText", Resource.Remove);
        builder.AddComponentParameter(7, "Icon", "icon-trash-01");
        builder.AddComponentParameter(8, "IconColor", IconColor.Error);
        builder.AddComponentReferenceCapture(9, value => _confirmationDialogRef = (ConfirmationDialog)value);
        builder.CloseComponent();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "d-flex flex-column gap-4");

        // Each branch also requires a matching ChecklistType, so at most one kind of item renders,
        // and an empty list renders none. Items carry no key, so Blazor matches them by position
        // when a list changes.
        if (Subtasks.Any() && ChecklistType == TaskChecklistType.ConvertedActions)
        {
            foreach (var subtask in Subtasks)
            {
                builder.OpenComponent<ConvertedActionsChecklistItem>(14);
                builder.AddComponentParameter(15, "Subtask", subtask);
                builder.AddComponentParameter(16, "ShowActions", ShowActions);
                // Wraps the parent's own callback, so an edit inside a subtask item goes straight
                // to the parent without passing through this component.
                builder.AddComponentParameter(17, "SubtaskUpdated", EventCallback.Factory.Create(this, SubtasksUpdated));
                builder.AddComponentParameter(18, "Readonly", Readonly);
                // The lambda captures this iteration's subtask, so each remove button unlinks its
                // own item.
                builder.AddComponentParameter(19, "OnRemoveClicked", EventCallback.Factory.Create(this, () => UnlinkSubtask(subtask)));
                builder.AddComponentParameter(20, "IsNew", NewlyConvertedTaskId == subtask.TaskId);
                builder.CloseComponent();
            }
        }

        if (Checkboxes.Any() && ChecklistType == TaskChecklistType.FollowUpActions)
        {
            foreach (var checkbox in Checkboxes)
            {
                builder.OpenComponent<FollowUpActionsChecklistItem>(21);
                builder.AddComponentParameter(22, "Checkbox", checkbox);
                builder.AddComponentParameter(23, "OnRemoveClicked", EventCallback.Factory.Create(this, () => RemoveCheckbox(checkbox)));
                builder.AddComponentParameter(24, "ShowActions", ShowActions);
                builder.AddComponentParameter(25, "CheckboxUpdated", EventCallback.Factory.Create(this, () => ChecklistItemChanged(checkbox)));
                builder.AddComponentParameter(26, "Readonly", Readonly);
                builder.AddComponentParameter(27, "ConvertToTaskClicked", EventCallback.Factory.Create(this, ConvertToTaskClicked));
                builder.CloseComponent();
            }
        }

        if (Checkboxes.Any() && ChecklistType == TaskChecklistType.Template)
        {
            foreach (var checkbox in Checkboxes)
            {
                builder.OpenComponent<TemplateChecklistItem>(28);
                builder.AddComponentParameter(29, "Checkbox", checkbox);
                builder.AddComponentParameter(30, "CheckboxUpdated", EventCallback.Factory.Create(this, () => ChecklistItemChanged(checkbox)));
                builder.AddComponentParameter(31, "Readonly", Readonly);
                builder.CloseComponent();
            }
        }

        // The add button depends only on ShowActions and the type, not on the list, so it also
        // shows when Checkboxes is empty and a first item can be created.
        if (ShowActions && ChecklistType == TaskChecklistType.FollowUpActions)
        {
            builder.OpenComponent<BrirobexButton>(32);
            builder.AddComponentParameter(33, "Type", ButtonType.PrimaryText);
            builder.AddComponentParameter(34, "StartIcon", "icon-plus");
            builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewItem));
            builder.AddComponentParameter(36, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.OpenComponent<BrirobexText>(37);
                buttonBuilder.AddComponentParameter(38, "Weight", FontWeight.Semibold);
                buttonBuilder.AddComponentParameter(39, "Color", (FontColor?)FontColor.Primary);
                buttonBuilder.AddComponentParameter(40, "Size", FontSize.Sm);
                buttonBuilder.AddComponentParameter(41, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(42, Resource.AddAnotherAction);
                }));
                buttonBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Appends a blank item flagged IsEditable to the shared list and notifies the parent; the new
    /// item appears on the next render.
    /// </summary>
    private void AddNewItem()
    {
        Checkboxes.Add(new CheckboxModel { IsEditable = true });

        ChecklistUpdated.InvokeAsync();
    }

    private async Task RemoveCheckbox(CheckboxModel checkbox)
    {
        Checkboxes.Remove(checkbox);

        await ChecklistUpdated.InvokeAsync();
    }

    private async Task UnlinkSubtask(SubtaskModel subtask)
    {
        // Waits for the user's choice; any result other than Yes leaves the list unchanged and
        // calls no service.
        var result = await _confirmationDialogRef.Show();

        if (result != ConfirmationDialog.DialogResult.Yes)
        {
            return;
        }

        // The subtask leaves the local list before any service is called, so it stays removed here
        // even if that call throws.
        Subtasks.Remove(subtask);

        // TaskId takes precedence and unlinks through TaskService; otherwise both RiskId and
        // PropertyId are needed, and only that path raises SubtasksUpdated. With neither, only the
        // local removal happens.
        if (TaskId != null)
        {
            await TaskService.UnlinkSubtask((long)TaskId, subtask.TaskId);
        }
        else if (RiskId != null)
        {
            if (PropertyId != null)
            {
                await PropertyRiskService.UnlinkManagementTask((long)PropertyId, (long)RiskId, subtask.TaskId);
                await SubtasksUpdated.InvokeAsync();
            }
        }

        // Reached on every confirmed path, including the one where no service was called.
        Snackbar.Add(Resource.Saved, Severity.Success);
    }

    /// <summary>
    /// Forwards the changed item only when a handler is bound, then always raises ChecklistUpdated.
    /// Item components such as TemplateChecklistItem reach here through their CheckboxUpdated
    /// callback after writing the new value into the shared model.
    /// </summary>
    private void ChecklistItemChanged(CheckboxModel checklist)
    {
        if (OnChecklistItemChanged.HasDelegate)
        {
            OnChecklistItemChanged.InvokeAsync(checklist);
        }

        ChecklistUpdated.InvokeAsync();
    }
}
