/*
 * Creates or edits a task template on a page whose markup is built in C# with RenderTreeBuilder
 * rather than Razor markup. When the route carries an ID, OnInitializedAsync replaces the empty
 * _taskTemplate with the stored template. After that, every input callback writes straight into
 * that one model instance. BuildRenderTree wraps the form in StandardForm, whose child content
 * comes from BuildFormContent and, for each checklist, BuildChecklistContent. The color,
 * description, visibility and add/remove actions also set _saveEnabled, while the name, checklist
 * text fields and switches only write to the model. Save sends the model as a DTO to create or
 * update, and TryCancel asks for confirmation through the captured dialog when the form reports it
 * can save.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.Constants;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Tasks;
using Brirobex.WebBlazor.Components.Tasks;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Dialogs;

namespace Brirobex.WebBlazor.Client.Pages.Tasks;

/// <summary>
/// The "new" route leaves TaskTemplateId null, which selects create mode in OnInitializedAsync,
/// Save and the snackbar text; the second route binds only values that parse as long.
/// </summary>
[Route("/task-templates/new")]
[Route("/task-templates/{TaskTemplateId:long}")]
public class EditTaskTemplatePage : ComponentBase
{
    /// <summary>
    ///     The ID of the Task Template for editing
    /// </summary>
    [Parameter]
    public long? TaskTemplateId { get; set; }
    /// <summary>
    ///     Navigation manager for redirections
    /// </summary>
    [Inject]
    NavigationManager NavigationManager { get; set; } = null!;
    /// <summary>
    ///     The snackbar to be used for displaying messages
    /// </summary>
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    /// <summary>
    ///     Service for accessing the logged in user
    /// </summary>
    [Inject]
    private IUserService UserService { get; set; } = null!;
    /// <summary>
    ///     Service for accessing the list of Task Templates
    /// </summary>
    [Inject]
    private ITaskTemplatesService TaskTemplatesService { get; set; } = null!;

    /// <summary>
    /// Each TaskColors entry is cast to MudColor once and materialised with ToList, so the picker
    /// reuses the same list on every render.
    /// </summary>
    private readonly IEnumerable<MudColor> _customPalette = TaskColors.All.Select(s => (MudColor) s).ToList();
    /// <summary>
    /// Fed to StandardForm's IsLoading; it is set to true only while Save awaits the user and
    /// template services.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Starts as an empty model for the create route; every callback below mutates this instance in
    /// place, and Save serialises it.
    /// </summary>
    private TaskTemplateModel _taskTemplate = new();
    /// <summary>
    /// Starts false and is only ever set to true, by the color setter, description and visibility
    /// callbacks and DoAndMarkChanged.
    /// </summary>
    private bool _saveEnabled;
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree, so it stays null until the first render;
    /// TryCancel reads CanSave from it.
    /// </summary>
    private StandardForm? _formRef;
    private ConfirmationDialog? _confirmDiscardChangesDialogRef;

    /// <summary>
    ///     Getter/setter for the color of the picker that abstracts away string to hex value conversion
    /// </summary>
    private MudColor PickerColor
    {
        // When the model has no color, the picker shows this default, but the default is not
        // written back to the model until the user picks a color.
        get => (MudColor)(_taskTemplate.Color ?? "#00A8E1");
        set
        {
            // A null picker value stores null, so the next read falls back to the default color
            // again.
            _taskTemplate.Color = value?.ToHex();
            _saveEnabled = true;
        }
    }

    /// <summary>
    /// Estimates text-field rows at 80 characters per line, rounded up. Examples: null gives 1; an
    /// empty string gives (−1/80)+1 = 0+1 = 1 because integer division truncates toward zero; 80
    /// characters give 79/80+1 = 1; 81 give 2; 500 give 499/80+1 = 7.
    /// </summary>
    private static int LinesFromString(string? value) => value != null ? ((value.Length - 1) / 80) + 1 : 1;

    /// <summary>
    ///     Renders the template form and the discard changes dialog
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals because Blazor's diffing matches frames by them;
        // each must stay constant for its position, so new frames need unused numbers within the
        // same builder.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "px-4 py-8");
        builder.OpenComponent<StandardForm>(2);
        builder.AddComponentParameter(3, "Title", Resource.TaskTemplate);
        builder.AddComponentParameter(4, "Subtitle", Resource.CreateATaskTemplate);
        builder.AddComponentParameter(5, "OnSave", EventCallback.Factory.Create(this, Save));
        builder.AddComponentParameter(6, "OnCancel", EventCallback.Factory.Create(this, TryCancel));
        builder.AddComponentParameter(7, "IsLoading", _loading);
        builder.AddComponentParameter(8, "SaveEnabled", _saveEnabled);
        // ChildContent points at BuildFormContent, so each time StandardForm renders its content,
        // the fields are rebuilt from the current _taskTemplate.
        builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildFormContent);
        // Blazor requires the reference capture to come after all attributes of the component.
        builder.AddComponentReferenceCapture(10, value => _formRef = (StandardForm)value);
        builder.CloseComponent();
        builder.CloseElement();

        // The dialog sits outside the form and is always rendered so that TryCancel has an
        // instance to call Show on; its answer comes back from Show rather than through a
        // callback.
        builder.OpenComponent<ConfirmationDialog>(11);
        builder.AddComponentParameter(12, "Icon", "icon-save-01");
        builder.AddComponentParameter(13, "IconColor", IconColor.Warning);
        builder.AddComponentParameter(14, "Heading", Resource.DiscardChanges);
        builder.AddComponentParameter(15, "Subheading", Resource.DoYouWantToDiscardYourUnsavedChanges);
        builder.AddComponentParameter(16, "YesActionButtonType", ButtonType.Primary);
        builder.AddComponentParameter(17, "NoActionText", Resource.KeepEditing);
        builder.AddComponentReferenceCapture(18, value => _confirmDiscardChangesDialogRef = (ConfirmationDialog)value);
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormSection>(0);
        builder.AddComponentParameter(1, "Title", Resource.TemplateName);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(section =>
        {
            // A nested RenderFragment gets its own builder, so sequence numbers restart at 0
            // inside each section.
            section.OpenComponent<MudTextField<string>>(0);
            section.AddComponentParameter(1, "Label", Resource.Name);
            section.AddComponentParameter(2, "Variant", Variant.Outlined);
            section.AddComponentParameter(3, "Required", true);
            section.AddComponentParameter(4, "MaxLength", 75);
            section.AddComponentParameter(5, "Value", _taskTemplate.Name);
            section.AddComponentParameter(6, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => _taskTemplate.Name = value));
            section.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(3);
        builder.AddComponentParameter(4, "Title", Resource.Details);
        builder.AddComponentParameter(5, "Subtitle", Resource.TaskTemplateDescriptionHelp);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(section =>
        {
            section.OpenComponent<OpMarkdownEditor>(0);
            section.AddComponentParameter(1, "Value", _taskTemplate.Description);
            section.AddComponentParameter(2, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value =>
                {
                    _taskTemplate.Description = value;
                    _saveEnabled = true;
                }));
            section.AddComponentParameter(3, "Placeholder", Resource.TaskDescriptionPlaceholder);
            section.CloseComponent();
        }));
        builder.CloseComponent();

        // A standalone add button is shown only while there are no checklists; once one exists,
        // adding moves to the last checklist section's action and its mobile button.
        if (!_taskTemplate.Checklists.Any())
        {
            builder.OpenComponent<FormSection>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<BrirobexButton>(0);
                section.AddComponentParameter(1, "Type", ButtonType.Secondary);
                section.AddComponentParameter(2, "StartIcon", "icon-plus");
                section.AddComponentParameter(3, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, AddChecklist));
                section.AddAttribute(4, "ChildContent",
                    (RenderFragment)(content => content.AddContent(0, Resource.AddChecklistSection)));
                section.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // Every iteration reuses sequences 9–16, as Blazor expects inside loops; no key is set, so
        // sections are matched by their position in the list.
        foreach (var checklist in _taskTemplate.Checklists)
        {
            // Only the section whose checklist compares equal to the last element gets the "add
            // section" action text and the extra mobile button.
            var isLast = _taskTemplate.Checklists.LastOrDefault() == checklist;
            builder.OpenComponent<FormSection>(9);
            builder.AddComponentParameter(10, "Title", Resource.ChecklistSection);
            // Non-last sections get an empty action text but still receive the same
            // ActionOnClicked callback.
            builder.AddComponentParameter(11, "ActionText", isLast ? Resource.AddSection : string.Empty);
            builder.AddComponentParameter(12, "ActionOnClicked", EventCallback.Factory.Create(this, AddChecklist));
            builder.AddComponentParameter(13, "ActionClass", "add-section");
            builder.AddComponentParameter(14, "IsActionAlignEnd", true);
            builder.AddComponentParameter(15, "ActionIcon", "icon-plus");
            // The foreach variable is a fresh variable on each iteration in C#, so each fragment
            // binds its own checklist.
            builder.AddAttribute(16, "ChildContent",
                (RenderFragment)(section => BuildChecklistContent(section, checklist, isLast)));
            builder.CloseComponent();
        }

        builder.OpenComponent<FormSection>(17);
        builder.AddComponentParameter(18, "Title", Resource.Color);
        builder.AddComponentParameter(19, "Subtitle", Resource.SelectAColorForTemplate);
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(section =>
        {
            section.OpenComponent<ColorPalettePicker>(0);
            section.AddComponentParameter(1, "Palette", _customPalette);
            // Reads through PickerColor so an unset color shows as the default.
            section.AddComponentParameter(2, "Value", PickerColor);
            section.AddComponentParameter(3, "ValueChanged",
                EventCallback.Factory.Create<MudColor>(this, value => PickerColor = value));
            section.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(21);
        builder.AddComponentParameter(22, "Title", Resource.InformationToShow);
        builder.AddComponentParameter(23, "Subtitle", Resource.TurnOnWhatInformationTaskNeeds);
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(section =>
        {
            // Each switch gets its own region sequence (0–4), which lets AddInformationSwitch
            // reuse sequences 0–4 internally.
            AddInformationSwitch(section, 0, Resource.Property, Resource.AllowForPropertyToBeAdded,
                _taskTemplate.HasPropertyField, value => _taskTemplate.HasPropertyField = value);
            AddInformationSwitch(section, 1, Resource.DueDate, Resource.AllowForDueDateToBeSet,
                _taskTemplate.HasDueDateField, value => _taskTemplate.HasDueDateField = value);
            AddInformationSwitch(section, 2, Resource.Location, Resource.AllowForLocationToBeAdded,
                _taskTemplate.HasLocationField, value => _taskTemplate.HasLocationField = value);
            AddInformationSwitch(section, 3, Resource.Color, Resource.AllowTheColorToBeChanged,
                _taskTemplate.HasColorField, value => _taskTemplate.HasColorField = value);
            AddInformationSwitch(section, 4, Resource.Privacy, Resource.AllowThePrivacyToBeSet,
                _taskTemplate.HasIsPublicField, value => _taskTemplate.HasIsPublicField = value);
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(25);
        builder.AddComponentParameter(26, "Title", Resource.Privacy);
        builder.AddComponentParameter(27, "Subtitle", Resource.WhoCanSeeTheTaskCreatedFromTemplate);
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(section =>
        {
            // Visibility changes both update the model and enable saving.
            section.OpenComponent<TaskVisibilityControl>(0);
            section.AddComponentParameter(1, "Visibility", _taskTemplate.Visibility);
            section.AddComponentParameter(2, "VisibilityChanged",
                EventCallback.Factory.Create<TaskVisibility>(this, value =>
                {
                    _taskTemplate.Visibility = value;
                    _saveEnabled = true;
                }));
            section.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildChecklistContent(RenderTreeBuilder builder, ChecklistTemplateModel checklist, bool isLast)
    {
        // The heading field and the remove-section button share one flex row; the items and add
        // buttons follow below it.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-4");
        builder.OpenComponent<MudTextField<string>>(2);
        builder.AddComponentParameter(3, "Label", Resource.ChecklistHeading);
        builder.AddComponentParameter(4, "Variant", Variant.Outlined);
        builder.AddComponentParameter(5, "MaxLength", 500);
        builder.AddComponentParameter(6, "Lines", LinesFromString(checklist.Description));
        builder.AddComponentParameter(7, "Value", checklist.Description);
        builder.AddComponentParameter(8, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => checklist.Description = value));
        builder.CloseComponent();
        builder.OpenComponent<BrirobexIconButton>(9);
        builder.AddComponentParameter(10, "Icon", "icon-x-close");
        builder.AddComponentParameter(11, "Size", ButtonSize.Small);
        builder.AddComponentParameter(12, "Type", ButtonType.Ghost);
        builder.AddComponentParameter(13, "Class", "mt-4");
        builder.AddComponentParameter(14, "OnClick",
            EventCallback.Factory.Create(this, () => DoAndMarkChanged(() => _taskTemplate.Checklists.Remove(checklist))));
        builder.CloseComponent();
        builder.CloseElement();

        // Each item renders as a text field plus a remove button, and the lambdas capture that
        // item's own reference.
        foreach (var item in checklist.Items)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex gap-4");
            builder.OpenComponent<MudTextField<string>>(17);
            builder.AddComponentParameter(18, "Label", Resource.ChecklistItem);
            builder.AddComponentParameter(19, "Variant", Variant.Outlined);
            builder.AddComponentParameter(20, "Required", true);
            builder.AddComponentParameter(21, "MaxLength", 250);
            builder.AddComponentParameter(22, "Lines", LinesFromString(item.Item));
            builder.AddComponentParameter(23, "Value", item.Item);
            builder.AddComponentParameter(24, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => item.Item = value));
            builder.CloseComponent();
            builder.OpenComponent<BrirobexIconButton>(25);
            builder.AddComponentParameter(26, "Icon", "icon-x-close");
            builder.AddComponentParameter(27, "Size", ButtonSize.Small);
            // With one or fewer items the class becomes "mt-4 icon-hidden", otherwise "mt-4 " with
            // a trailing space; only the CSS class changes, and the button and its OnClick are
            // still rendered.
            builder.AddComponentParameter(28, "Class", "mt-4 " + (checklist.Items.Count <= 1 ? "icon-hidden" : ""));
            builder.AddComponentParameter(29, "Type", ButtonType.Ghost);
            builder.AddComponentParameter(30, "OnClick",
                EventCallback.Factory.Create(this, () => DoAndMarkChanged(() => checklist.Items.Remove(item))));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenComponent<BrirobexButton>(31);
        builder.AddComponentParameter(32, "Size", ButtonSize.Small);
        builder.AddComponentParameter(33, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(34, "Class", "add-checklist-item");
        builder.AddComponentParameter(35, "StartIcon", "icon-plus");
        builder.AddComponentParameter(36, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this,
                () => DoAndMarkChanged(() => checklist.Items.Add(new ChecklistTemplateItemModel()))));
        builder.AddAttribute(37, "ChildContent",
            (RenderFragment)(content => content.AddContent(0, Resource.AddChecklistItem)));
        builder.CloseComponent();

        // The last checklist also gets a small "add section" button with a mobile-specific class,
        // alongside the section header action.
        if (isLast)
        {
            builder.OpenComponent<BrirobexButton>(38);
            builder.AddComponentParameter(39, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(40, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, AddChecklist));
            builder.AddComponentParameter(41, "Size", ButtonSize.Small);
            builder.AddComponentParameter(42, "Class", "mobile-add-section");
            builder.AddComponentParameter(43, "StartIcon", "icon-plus");
            builder.AddAttribute(44, "ChildContent",
                (RenderFragment)(content => content.AddContent(0, Resource.AddSection)));
            builder.CloseComponent();
        }
    }

    private void AddInformationSwitch(RenderTreeBuilder builder, int sequence, string label, string hint,
                                      bool value, Action<bool> setValue)
    {
        // The region isolates the switch's sequence numbers, so the caller's sequence only has to
        // be unique among its siblings.
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexSwitch<bool>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Hint", hint);
        builder.AddComponentParameter(3, "Checked", value);
        // The callback only calls setValue, so toggling a switch updates the model without
        // changing _saveEnabled.
        builder.AddComponentParameter(4, "CheckedChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Runs once per component instance; Blazor renders the empty model first while the service
    /// call is awaited, then re-renders with the loaded template.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        if (TaskTemplateId.HasValue)
        {
            var dto = await TaskTemplatesService.GetTaskTemplate(TaskTemplateId.Value);
            // The fetched DTO replaces the whole model, so any edits made before loading finished
            // are discarded.
            _taskTemplate = dto!.ToModel();
        }
    }

    /// <summary>
    /// Shared by the checklist add and remove buttons: it applies the mutation, then enables
    /// saving. Any mutation added here also enables the save button.
    /// </summary>
    private void DoAndMarkChanged(Action action)
    {
        action.Invoke();
        _saveEnabled = true;
    }

    private void AddChecklist()
    {
        // A new checklist starts with one blank item, so its single item's remove button is hidden
        // until a second item is added.
        DoAndMarkChanged(() =>
            _taskTemplate.Checklists.Add(
                new ChecklistTemplateModel
                {
                    Items =
                    [
                        new ChecklistTemplateItemModel()
                    ]
                }));
    }

    private async Task TryCancel()
    {
        // Short-circuit: when the form cannot save, it navigates away without asking; otherwise
        // any dialog answer other than Yes keeps the user on the page. Both references are assumed
        // to have been captured by an earlier render.
        if (_formRef!.CanSave && await _confirmDiscardChangesDialogRef!.Show() != ConfirmationDialog.DialogResult.Yes)
        {
            return;
        }
        // The relative URI is resolved against the app's base URI.
        NavigationManager.NavigateTo("Tasks");
    }

    private async Task Save()
    {
        // Shows the form's loading state for the duration of both awaits.
        _loading = true;
        var currentUser = await UserService.GetLoggedInUserAsync();
        // The active company is filled in only when the model has none, so a loaded template keeps
        // its existing CompanyId.
        _taskTemplate.CompanyId ??= currentUser.ActiveCompanyId;
        var task = TaskTemplateId.HasValue
                       ? await TaskTemplatesService.UpdateTaskTemplate(
                             TaskTemplateId.Value,
                             _taskTemplate.ToDto())
                       : await TaskTemplatesService.CreateTaskTemplate(_taskTemplate.ToDto());
        // Loading is cleared before the null check, so the form leaves its loading state even when
        // the service returns null.
        _loading = false;
        if (task == null)
        {
            // A null result leaves the user on the page with their edits intact and shows no
            // success message.
            return;
        }
        // The message follows the route: an ID means an update ("Saved"), otherwise a creation
        // ("Created").
        Snackbar.Add(TaskTemplateId.HasValue ? Resource.Saved : Resource.Created, Severity.Success);
        NavigationManager.NavigateTo("Tasks");
    }
}
