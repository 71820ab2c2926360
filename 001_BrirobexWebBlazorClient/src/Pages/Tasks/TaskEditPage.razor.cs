/*
 * Creates or edits one task, building all of its markup in code with the render tree builder.
 * OnParametersSetAsync loads or builds a task model from one of four sources: an existing task, a
 * task template, a follow-up action on another task, or a risk management action. It then loads
 * the assignee lists, and only after that does the form render. Edits change the shared _task
 * model, and most of them also set _saveEnabled. Save sends the model to the task service, and
 * RedirectPage uses the query parameters to choose where to go next. Archive, unarchive and delete
 * call the service directly and also leave through RedirectPage.
 */
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Services.Tasks;
using Brirobex.WebBlazor.Components.Tasks;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Client.Pages.Tasks;

/// <summary>
/// The first route creates a task and leaves TaskId null; the second edits an existing task.
/// Several things branch on whether TaskId is null: the form title, whether the menu items are
/// enabled, the created-by line, the due date rule, and whether Save updates or creates.
/// </summary>
[Route("/tasks/new")]
[Route("/tasks/{TaskId:long}")]
public class TaskEditPage : ComponentBase
{
    /// <summary>
    /// Passed to the assignee select as MaxDisplayItems. The limit on how many users may be
    /// selected is a separate value, 1000, which the select enforces and Save checks again.
    /// </summary>
    private const int MaxNumAssigneesToDisplay = 30;
    /// <summary>
    /// Added as an attribute with no value to every plain element this class renders itself.
    /// Components rendered here do not get it.
    /// </summary>
    private const string CssScope = "b-ocp8lzz0z4";

    [Parameter] public long? TaskId { get; set; }
    /// <summary>
    /// Read in OnParametersSetAsync only when TaskId is null. CreateTask later copies it into the
    /// new task's TemplateId.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "template")] public long? TaskTemplateId { get; set; }
    /// <summary>
    /// The id of the checkbox being turned into a task. It only has an effect together with
    /// ActionFromTaskId, or with both ActionFromRiskId and RiskPropertyId. CreateTask stores it as
    /// ConvertedCheckboxId.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "action")] public long? ActionId { get; set; }
    /// <summary>
    /// When set, the action id is looked up among this task's follow-up checkboxes. This source
    /// wins over the risk parameters in both CreateModelFromAction and CreateTask.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "task")] public long? ActionFromTaskId { get; set; }
    [Parameter, SupplyParameterFromQuery(Name = "incidentCompany")] public long? IncidentCompanyId { get; set; }
    /// <summary>
    /// The risk path needs RiskPropertyId as well. If only this value is present,
    /// CreateModelFromAction returns null and the page falls back to a blank task.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "risk")] public long? ActionFromRiskId { get; set; }
    /// <summary>
    /// Used only in RedirectPage. When it is present and ReturnUrl resolves inside the app's base
    /// URI, the page returns to ReturnUrl instead of the risk page.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "riskCompany")] public long? RiskCompanyId { get; set; }
    [Parameter, SupplyParameterFromQuery(Name = "riskProperty")] public long? RiskPropertyId { get; set; }
    /// <summary>
    /// Forwarded unchanged to the converted actions checklist; nothing else in this class reads it.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "convertedTask")] public long? NewlyConvertedTaskId { get; set; }
    /// <summary>
    /// Compared with EditTaskReturnPage.Dashboard in RedirectPage. When the query value is absent
    /// the int defaults to 0.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "returnPage")] public int ReturnPage { get; set; }
    [Parameter, SupplyParameterFromQuery(Name = "returnUrl")] public string ReturnUrl { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private ITaskTemplatesService TaskTemplatesService { get; set; }
    [Inject] private IPropertyService PropertyService { get; set; }
    [Inject] private IPropertyRiskService PropertyRiskService { get; set; }
    [Inject] private IIncidentService IncidentService { get; set; }
    [Inject] private ITaskService TaskService { get; set; }

    /// <summary>
    /// Built once per page instance by casting each entry of TaskColors.All to MudColor, so every
    /// render hands the colour picker the same list.
    /// </summary>
    private readonly IEnumerable<MudColor> _customPalette = TaskColors.All.Select(s => (MudColor)s).ToList();
    
    /// <summary>
    /// Stays null until OnParametersSetAsync completes. BuildRenderTree skips the whole form while
    /// it is null, which is why the form fragments can use it without null checks.
    /// </summary>
    private TaskModel _task;
    /// <summary>
    /// Holds references taken from _availableAssignees, not copies, so the select can match
    /// selected items against its Items list. The task's own Assignees list receives copies in
    /// SelectedAssigneesChanged.
    /// </summary>
    private List<UserProfileModel> _selectedAssignees = new();
    private List<UserProfileModel> _availableAssignees = new();
    /// <summary>
    /// These source records start as empty models so they are not null before a load replaces them.
    /// Only the matching branch of CreateModelFromAction replaces one.
    /// </summary>
    private Brirobex.WebBlazor.Components.Models.Tasks.TaskModel _actionFromTask = new();
    private IncidentModel _actionFromIncident = new();
    private RiskModel _actionFromRisk = new();
    /// <summary>
    /// Assigned only by CreateModelFromTemplate; every other path leaves it null.
    /// </summary>
    private TaskTemplateDto _template;
    /// <summary>
    /// Filled by the reference capture on the due date picker, so it stays null until the due date
    /// section renders. Only the Apply button in the picker's action bar uses it.
    /// </summary>
    private MudDatePicker _datePicker;

    /// <summary>
    /// The setter queues a re-render through InvokeAsync. This lets the overlay, the form and both
    /// dialogs show the new loading state even when the flag changes in the middle of an async
    /// method, for example in Save before Task.Yield.
    /// </summary>
    private bool Loading
    {
        get => _loading;
        set
        {
            _loading = value;
            InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Starts true so the overlay covers the page during the first load; OnParametersSetAsync sets
    /// it to false once _task is ready.
    /// </summary>
    private bool _loading = true;
    /// <summary>
    /// Every assignment in this class sets it to true: edit callbacks, image and checklist updates,
    /// and CreateModelFromAction. That last case lets a converted action be saved straight away
    /// without further edits.
    /// </summary>
    private bool _saveEnabled;
    private bool _deleteTaskVisible;
    private bool _archiveTaskVisible;
    private StandardForm _formRef;
    private UnsavedChangesDialog _confirmUnsavedDialogRef;
    /// <summary>
    /// Compares hex strings so that choosing the colour the task already has returns early. For
    /// example, if the task colour is already the hex of the swatch clicked again, neither the
    /// colour nor the save flag changes.
    /// </summary>
    private MudColor PickerColor
    {
        get => _task.Color;
        set
        {
            if (value.ToHex() == _task.Color)
                return;

            _task.Color = value.ToHex();
            _saveEnabled = true;
        }
    }
    
    /// <summary>
    /// The task stores its due date in UTC while the picker works in local time. The setter
    /// converts back to UTC before comparing, so writing back the value it just displayed changes
    /// nothing. For example, 22:00 UTC is shown as 00:00 of the next day in a UTC+2 zone and
    /// converts back to the same 22:00 UTC.
    /// </summary>
    private DateTime? DueDate
    {
        get => _task.DueDateUtc?.ToLocalTime();
        set
        {
            if (value?.ToUniversalTime() == _task.DueDateUtc)
                return;
            
            _task.DueDateUtc = value?.ToUniversalTime();
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders. The
    /// two dialogs and the overlay are rendered whether or not _task exists, so the unsaved-changes
    /// dialog reference is captured on the first render.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<UnsavedChangesDialog>(0);
        builder.AddComponentReferenceCapture(1, value => _confirmUnsavedDialogRef = (UnsavedChangesDialog)value);
        builder.CloseComponent();

        // Visibility and loading are two-way bound. The dialog's loading change writes through the
        // Loading property, so that change also queues a re-render.
        builder.OpenComponent<DeleteTaskDialog>(2);
        builder.AddComponentParameter(3, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteTask));
        builder.AddComponentParameter(4, "IsVisible", _deleteTaskVisible);
        builder.AddComponentParameter(5, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _deleteTaskVisible = value));
        builder.AddComponentParameter(6, "DeleteTaskLoading", Loading);
        builder.AddComponentParameter(7, "DeleteTaskLoadingChanged", EventCallback.Factory.Create<bool>(this, value => Loading = value));
        builder.CloseComponent();

        // Its action button calls ArchiveOrUnarchiveTask. The page only opens this dialog for
        // tasks that are not archived, so the text always describes archiving.
        builder.OpenComponent<ConfirmActionDialog>(8);
        builder.AddComponentParameter(9, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, ArchiveOrUnarchiveTask));
        builder.AddComponentParameter(10, "Heading", Resource.ArchiveTask);
        builder.AddComponentParameter(11, "Subheading", string.Format(Resource.ConfirmArchiveSubHeading, Resource.Task));
        builder.AddComponentParameter(12, "Icon", "icon-archive");
        builder.AddComponentParameter(13, "IconColor", IconColor.Warning);
        builder.AddComponentParameter(14, "ActionText", Resource.Archive);
        builder.AddComponentParameter(15, "ActionButtonType", ButtonType.Warning);
        builder.AddComponentParameter(16, "Loading", Loading);
        builder.AddComponentParameter(17, "IsVisible", _archiveTaskVisible);
        builder.AddComponentParameter(18, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _archiveTaskVisible = value));
        builder.CloseComponent();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "pa-8");
        builder.AddAttribute(21, CssScope);
        // The form needs a loaded model, so until OnParametersSetAsync finishes the page shows
        // only the dialogs and the loading overlay.
        if (_task != null)
        {
            builder.OpenComponent<StandardForm>(22);
            builder.AddComponentParameter(23, "IsLoading", Loading);
            builder.AddComponentParameter(24, "Title", TaskId is null ? Resource.CreateTaskTitle : Resource.EditTaskTitle);
            builder.AddComponentParameter(25, "Subtitle", Resource.TaskEditFormSubtitle);
            builder.AddComponentParameter(26, "OnSave", EventCallback.Factory.Create(this, Save));
            builder.AddComponentParameter(27, "OnCancel", EventCallback.Factory.Create(this, CancelClicked));
            // Save is offered only when an edit has set the flag, the task is not archived, and no
            // operation is running. SaveDisabled separately marks archived tasks.
            builder.AddComponentParameter(28, "SaveEnabled", _saveEnabled && _task.Status != TaskStatus.Removed && !Loading);
            builder.AddComponentParameter(29, "SaveDisabled", _task.Status == TaskStatus.Removed);
            builder.AddComponentParameter(30, "BackButtonClicked", EventCallback.Factory.Create(this, GoBack));
            builder.AddComponentParameter(31, "RightControls", (RenderFragment)RenderRightControls);
            builder.AddComponentParameter(32, "FormContent", (RenderFragment)RenderFormContent);
            builder.AddComponentReferenceCapture(33, value => _formRef = (StandardForm)value);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenComponent<LoadingOverlay>(34);
        builder.AddComponentParameter(35, "IsVisible", Loading);
        builder.AddComponentParameter(36, "ZIndex", 500);
        builder.CloseComponent();
    }

    /// <summary>
    /// The archive item's label switches to Unarchive for archived tasks. Both items are disabled
    /// while creating, because there is no saved task id yet. The delete item appears only when the
    /// model's CanDelete is true, and it opens the delete dialog.
    /// </summary>
    private void RenderRightControls(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexMenu>(0);
        builder.AddComponentParameter(1, "TransformOrigin", Origin.TopRight);
        builder.AddComponentParameter(2, "AnchorOrigin", Origin.BottomRight);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<BrirobexMenuItem>(4);
            menu.AddComponentParameter(5, "Icon", "icon-archive");
            menu.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenArchiveTaskDialog));
            menu.AddComponentParameter(7, "Disabled", TaskId is null);
            menu.AddComponentParameter(8, "ChildContent", (RenderFragment)(item =>
                item.AddContent(9, _task.Status == TaskStatus.Removed ? Resource.Unarchive : Resource.Archive)));
            menu.CloseComponent();

            if (_task.CanDelete)
            {
                menu.OpenComponent<BrirobexMenuItem>(10);
                menu.AddComponentParameter(11, "Destructive", true);
                menu.AddComponentParameter(12, "Icon", "icon-trash-01");
                menu.AddComponentParameter(13, "Disabled", TaskId is null);
                menu.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _deleteTaskVisible = true));
                menu.AddComponentParameter(15, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(16);
                    item.AddComponentParameter(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, Resource.Remove)));
                    item.CloseComponent();
                }));
                menu.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sections are always rendered in this order; template flags and model contents decide which
    /// optional sections appear. Most inputs are disabled or read-only when the status is Removed.
    /// The status toggle and the file input have no such setting.
    /// </summary>
    private void RenderFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormSection>(0);
        builder.AddComponentParameter(1, "Title", Resource.Status);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(section =>
        {
            section.OpenComponent<TaskStatusToggle>(3);
            section.AddComponentParameter(4, "Status", _task.Status);
            // A status change counts as an edit. On an existing task it goes out with UpdateTask;
            // on a new task CreateTask applies it with a separate status call.
            section.AddComponentParameter(5, "StatusChanged", EventCallback.Factory.Create<TaskStatus>(this, value =>
            {
                _task.Status = value;
                _saveEnabled = true;
            }));
            section.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(6);
        builder.AddComponentParameter(7, "Title", Resource.TaskTitle);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(section =>
        {
            section.OpenComponent<MudTextField<string>>(9);
            section.AddComponentParameter(10, "Label", Resource.TaskTitle);
            section.AddComponentParameter(11, "Placeholder", Resource.TaskTitlePlaceholder);
            section.AddComponentParameter(12, "Variant", Variant.Outlined);
            section.AddComponentParameter(13, "Margin", Margin.Normal);
            // The title is limited to 75 characters and required. The Required text is shown as
            // the error when the field is empty.
            section.AddComponentParameter(14, "MaxLength", 75);
            section.AddComponentParameter(15, "ErrorText", Resource.Required);
            section.AddComponentParameter(16, "Required", true);
            section.AddComponentParameter(17, "Disabled", _task.Status == TaskStatus.Removed);
            section.AddComponentParameter(18, "Text", _task.Title);
            section.AddComponentParameter(19, "TextChanged", EventCallback.Factory.Create<string>(this, value => _task.Title = value));
            section.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(20);
        builder.AddComponentParameter(21, "Title", Resource.Details);
        builder.AddComponentParameter(22, "Subtitle", Resource.AdditionalInformationAboutTheTask);
        builder.AddComponentParameter(23, "ChildContent", (RenderFragment)(section =>
        {
            section.OpenComponent<OpMarkdownEditor>(24);
            section.AddComponentParameter(25, "Value", _task.Description);
            section.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                _task.Description = value;
                _saveEnabled = true;
            }));
            section.AddComponentParameter(27, "Placeholder", Resource.TaskDescriptionPlaceholder);
            section.AddComponentParameter(28, "Disabled", _task.Status == TaskStatus.Removed);
            section.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(29);
        builder.AddComponentParameter(30, "Title", Resource.Assignees);
        builder.AddComponentParameter(31, "ChildContent", (RenderFragment)(section =>
        {
            // Items and SelectedItems share the same objects (see SetupAssignees). The 1000 limit
            // matches the check in Save and the error text. Searching matches on display name or
            // email through UserMatchesSearchTerm.
            section.OpenComponent<BrirobexSelect<UserProfileModel>>(32);
            section.AddComponentParameter(33, "Items", _availableAssignees);
            section.AddComponentParameter(34, "MaxSelectedItems", (int?)1000);
            section.AddComponentParameter(35, "SelectedItems", _selectedAssignees);
            section.AddComponentParameter(36, "ShowCount", false);
            section.AddComponentParameter(37, "SelectedItemsChanged", EventCallback.Factory.Create<List<UserProfileModel>>(this, SelectedAssigneesChanged));
            section.AddComponentParameter(38, "Searchable", true);
            section.AddComponentParameter(39, "ToStringFunc", new Func<UserProfileModel, string>(u => u.UserDisplayName));
            section.AddComponentParameter(40, "SearchFunc", new Func<UserProfileModel, string, bool>(UserMatchesSearchTerm));
            section.AddComponentParameter(41, "Placeholder", Resource.Unassigned);
            section.AddComponentParameter(42, "MultiSelect", true);
            section.AddComponentParameter(43, "Clearable", true);
            section.AddComponentParameter(44, "MaximumErrorText", string.Format(Resource.TaskMaximumAssignees, 1000));
            section.AddComponentParameter(45, "MaxDisplayItems", (int?)MaxNumAssigneesToDisplay);
            section.AddComponentParameter(46, "Disabled", _task.Status == TaskStatus.Removed);
            // Each option shows the user's display name with their email in a smaller,
            // secondary-coloured line beside it.
            section.AddComponentParameter(47, "ChildContent", (RenderFragment<UserProfileModel>)(user => item =>
            {
                item.OpenElement(48, "div");
                item.AddAttribute(49, "class", "d-flex gap-1 align-center");
                item.AddAttribute(50, CssScope);
                item.OpenComponent<BrirobexText>(51);
                item.AddComponentParameter(52, "Size", FontSize.Medium);
                item.AddComponentParameter(53, "ChildContent", (RenderFragment)(text => text.AddContent(54, user.UserDisplayName)));
                item.CloseComponent();
                item.OpenComponent<BrirobexText>(55);
                item.AddComponentParameter(56, "Size", FontSize.Small);
                item.AddComponentParameter(57, "Weight", FontWeight.Regular);
                item.AddComponentParameter(58, "Color", (FontColor?)FontColor.Secondary);
                item.AddComponentParameter(59, "ChildContent", (RenderFragment)(text => text.AddContent(60, user.Email)));
                item.CloseComponent();
                item.CloseElement();
            }));
            section.CloseComponent();
        }));
        builder.CloseComponent();

        // The location section appears only when the template or source enables a property field,
        // a location field, or both.
        if (_task.HasPropertyField || _task.HasLocationField)
        {
            builder.OpenComponent<FormSection>(61);
            builder.AddComponentParameter(62, "Title", Resource.Location);
            builder.AddComponentParameter(63, "ChildContent", (RenderFragment)(section =>
            {
                if (_task.HasPropertyField)
                {
                    section.OpenComponent<PropertySearch>(64);
                    section.AddComponentParameter(65, "Disabled", _task.Status == TaskStatus.Removed);
                    section.AddComponentParameter(66, "SelectedProperty", _task.Property);
                    section.AddComponentParameter(67, "SelectedPropertyChanged", EventCallback.Factory.Create<PropertyTextDto>(this, value => _task.Property = value));
                    section.CloseComponent();
                }

                // The map is rendered only while Loading is false, so it is first created after
                // the model loads and is removed from the tree whenever a save, archive or delete
                // sets Loading.
                if (!Loading && _task.HasLocationField)
                {
                    section.OpenElement(68, "div");
                    section.AddAttribute(69, "style", "height: 500px;");
                    section.AddAttribute(70, CssScope);
                    section.OpenComponent<TaskMap>(71);
                    section.AddComponentParameter(72, "TaskLocation", _task.Location);
                    section.AddComponentParameter(73, "TaskLocationChanged", EventCallback.Factory.Create<LocationDto>(this, TaskLocationChanged));
                    section.AddComponentParameter(74, "TaskColor", (MudColor)_task.Color);
                    // The map receives the selected property's id, or null when no property is
                    // chosen.
                    section.AddComponentParameter(75, "PropertyId", _task.Property?.Id);
                    section.AddComponentParameter(76, "Readonly", _task.Status == TaskStatus.Removed);
                    section.CloseComponent();
                    section.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        if (_task.HasColorField)
        {
            builder.OpenComponent<FormSection>(77);
            builder.AddComponentParameter(78, "Title", Resource.Color);
            builder.AddComponentParameter(79, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<MudText>(80);
                section.AddComponentParameter(81, "Typo", Typo.button);
                section.AddComponentParameter(82, "ChildContent", (RenderFragment)(text => text.AddContent(83, Resource.SelectAColour)));
                section.CloseComponent();
                section.OpenComponent<ColorPalettePicker>(84);
                section.AddComponentParameter(85, "Palette", _customPalette);
                section.AddComponentParameter(86, "Disabled", _task.Status == TaskStatus.Removed);
                section.AddComponentParameter(87, "Value", PickerColor);
                section.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<MudColor>(this, value => PickerColor = value));
                section.CloseComponent();
            }));
            builder.CloseComponent();
        }

        if (_task.HasVisibilityField)
        {
            builder.OpenComponent<FormSection>(89);
            builder.AddComponentParameter(90, "Title", Resource.Privacy);
            builder.AddComponentParameter(91, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<TaskVisibilityControl>(92);
                section.AddComponentParameter(93, "Visibility", _task.Visibility);
                // Disabled either when the model says visibility cannot be edited or when the task
                // is archived.
                section.AddComponentParameter(94, "Disabled", !_task.IsVisibilityEditable || _task.Status == TaskStatus.Removed);
                section.AddComponentParameter(95, "VisibilityChanged", EventCallback.Factory.Create<TaskVisibility>(this, VisibilityChanged));
                section.AddComponentParameter(96, "CompanyName", _task.CompanyName);
                section.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The action type section appears only when the task links to a risk. If the user can open
        // that risk, the badge opens it in a new tab and the return ends the fragment early.
        // Otherwise a disabled badge with the same text is shown.
        if (!string.IsNullOrWhiteSpace(_task.LinkedRiskUrl))
        {
            builder.OpenComponent<FormSection>(97);
            builder.AddComponentParameter(98, "Title", Resource.ActionType);
            builder.AddComponentParameter(99, "Subtitle", Resource.TaskActionTypeHelpText);
            builder.AddComponentParameter(100, "Class", "mb-6");
            builder.AddComponentParameter(101, "ContentClass", "d-flex gap-4 w100");
            builder.AddComponentParameter(102, "ContentStyle", "align-self: start");
            builder.AddComponentParameter(103, "ChildContent", (RenderFragment)(section =>
            {
                if (_task.CanAccessLinkedRisk)
                {
                    section.OpenComponent<OpBadge>(104);
                    section.AddComponentParameter(105, "Text", Resource.Risk);
                    section.AddComponentParameter(106, "Color", BadgeColor.Warning);
                    section.AddComponentParameter(107, "Size", BadgeSize.Medium);
                    section.AddComponentParameter(108, "Variant", BadgeVariant.Outlined);
                    section.AddComponentParameter(109, "OnClick", EventCallback.Factory.Create(this, () => DirectToFeaturePage(_task.LinkedRiskUrl)));
                    section.AddComponentParameter(110, "EndIcon", "icon-link-external-01");
                    section.CloseComponent();
                    return;
                }

                section.OpenComponent<OpBadge>(111);
                section.AddComponentParameter(112, "Text", Resource.Risk);
                section.AddComponentParameter(113, "Size", BadgeSize.Medium);
                section.AddComponentParameter(114, "Disabled", true);
                section.AddComponentParameter(115, "EndIcon", "icon-link-external-01");
                section.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The section appears if any incidents are linked, but incidents without user access are
        // skipped. If every linked incident lacks access, the section is rendered with no entries.
        if (_task.LinkedIncidents.Any())
        {
            builder.OpenComponent<FormSection>(116);
            builder.AddComponentParameter(117, "Title", Resource.LinkedIncidents);
            builder.AddComponentParameter(118, "Subtitle", Resource.LinkedIncidentsHelpText);
            builder.AddComponentParameter(119, "Class", "mb-6");
            builder.AddComponentParameter(120, "ContentClass", "d-flex gap-4 w100 flex-column");
            builder.AddComponentParameter(121, "ContentStyle", "align-self: start");
            builder.AddComponentParameter(122, "ChildContent", (RenderFragment)(section =>
            {
                foreach (var incident in _task.LinkedIncidents)
                {
                    if (!incident.HasUserAccess)
                        continue;

                    section.OpenComponent<LinkedIncident>(123);
                    section.AddComponentParameter(124, "Incident", incident);
                    section.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        // The recurrence toggle is always shown. The schedule editor below it appears only while
        // HasSchedule is true, and a replaced schedule model is written straight back to the task.
        builder.OpenComponent<FormSection>(125);
        builder.AddComponentParameter(126, "Title", Resource.Recurring);
        builder.AddComponentParameter(127, "Subtitle", Resource.RecurringTaskSubtitle);
        builder.AddComponentParameter(128, "MainContent", (RenderFragment)(section =>
        {
            section.OpenComponent<TaskRecurringControl>(129);
            section.AddComponentParameter(130, "Disabled", _task.Status == TaskStatus.Removed);
            section.AddComponentParameter(131, "HasSchedule", _task.RecurringSchedule.HasSchedule);
            section.AddComponentParameter(132, "HasScheduleChanged", EventCallback.Factory.Create<bool>(this, value => _task.RecurringSchedule.HasSchedule = value));
            section.CloseComponent();

            if (_task.RecurringSchedule.HasSchedule)
            {
                section.OpenComponent<TaskRecurringContent>(133);
                section.AddComponentParameter(134, "Disabled", !_task.RecurringSchedule.HasSchedule || _task.Status == TaskStatus.Removed);
                section.AddComponentParameter(135, "RecurringSchedule", _task.RecurringSchedule);
                section.AddComponentParameter(136, "RecurringScheduleChanged", EventCallback.Factory.Create<TaskRecurringScheduleModel>(this, value => _task.RecurringSchedule = value));
                section.CloseComponent();
            }
        }));
        builder.CloseComponent();

        // The due date appears only when the due date field is enabled, and it is also hidden for
        // a new task that has a recurring schedule. For example, TaskId null with a schedule hides
        // it; TaskId 5 with a schedule shows it; any task without a schedule shows it.
        if (_task.HasDueDateField && (!_task.RecurringSchedule.HasSchedule || TaskId is not null))
        {
            builder.OpenComponent<FormSection>(137);
            builder.AddComponentParameter(138, "Title", Resource.DueDate);
            builder.AddComponentParameter(139, "Subtitle", Resource.WhenDoesTaskNeedToBeCompleted);
            builder.AddComponentParameter(140, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenElement(141, "div");
                section.AddAttribute(142, "class", "d-flex align-content-center");
                section.AddAttribute(143, CssScope);
                section.OpenComponent<MudDatePicker>(144);
                section.AddComponentParameter(145, "Adornment", Adornment.Start);
                section.AddComponentParameter(146, "AdornmentIcon", "icon-calendar");
                section.AddComponentParameter(147, "AdornmentColor", Color.Dark);
                section.AddComponentParameter(148, "Class", "date-picker");
                section.AddComponentParameter(149, "DateFormat", "dd MMM yyyy");
                section.AddComponentParameter(150, "Disabled", _task.Status == TaskStatus.Removed);
                // MinDate is DateTime.Today, which is local, so the picker does not offer days
                // before the local current day.
                section.AddComponentParameter(151, "MinDate", (DateTime?)DateTime.Today);
                section.AddComponentParameter(152, "PickerVariant", PickerVariant.Dialog);
                section.AddComponentParameter(153, "Placeholder", Resource.SelectDate);
                section.AddComponentParameter(154, "Variant", Variant.Outlined);
                section.AddComponentParameter(155, "Date", DueDate);
                section.AddComponentParameter(156, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => DueDate = value));
                // Replaces the picker's action bar. Clear sets DueDate to null without closing the
                // picker. Apply closes it through the captured _datePicker reference, passing
                // true.
                section.AddComponentParameter(157, "PickerActions", (RenderFragment<MudPicker<DateTime?>>)(_ => actions =>
                {
                    actions.OpenElement(158, "div");
                    actions.AddAttribute(159, "class", "d-flex flex-column gap-2 w100");
                    actions.AddAttribute(160, CssScope);
                    actions.OpenComponent<MudDivider>(161);
                    actions.AddComponentParameter(162, "Style", "border-color: var(--web-gray-200);");
                    actions.CloseComponent();
                    actions.OpenElement(163, "div");
                    actions.AddAttribute(164, "class", "date-picker-actions");
                    actions.AddAttribute(165, CssScope);
                    actions.OpenComponent<BrirobexButton>(166);
                    actions.AddComponentParameter(167, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => DueDate = null));
                    actions.AddComponentParameter(168, "FullWidth", true);
                    actions.AddComponentParameter(169, "Size", ButtonSize.Medium);
                    actions.AddComponentParameter(170, "Type", ButtonType.Secondary);
                    actions.AddComponentParameter(171, "ChildContent", (RenderFragment)(text => text.AddContent(172, Resource.Clear)));
                    actions.CloseComponent();
                    actions.OpenComponent<BrirobexButton>(173);
                    actions.AddComponentParameter(174, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => _datePicker.CloseAsync(true)));
                    actions.AddComponentParameter(175, "FullWidth", true);
                    actions.AddComponentParameter(176, "Size", ButtonSize.Medium);
                    actions.AddComponentParameter(177, "ChildContent", (RenderFragment)(text => text.AddContent(178, Resource.Apply)));
                    actions.CloseComponent();
                    actions.CloseElement();
                    actions.CloseElement();
                }));
                section.AddComponentReferenceCapture(179, value => _datePicker = (MudDatePicker)value);
                section.CloseComponent();
                section.CloseElement();
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<FormSection>(180);
        builder.AddComponentParameter(181, "Title", Resource.Images);
        builder.AddComponentParameter(182, "ChildContent", (RenderFragment)(section =>
        {
            // The gallery accepts up to 5 images with MaxImageSize 2048. Its change callback
            // carries no value and only sets the save flag; nothing in this class reassigns
            // _task.Images.
            section.OpenComponent<ImageGallery>(183);
            section.AddComponentParameter(184, "Images", _task.Images);
            section.AddComponentParameter(185, "Header", Resource.TaskPhotos);
            section.AddComponentParameter(186, "PopupHeader", _task.Title);
            section.AddComponentParameter(187, "MaxImages", 5);
            section.AddComponentParameter(188, "MaxImageSize", 2048);
            section.AddComponentParameter(189, "ImagesChanged", EventCallback.Factory.Create(this, () => _saveEnabled = true));
            section.AddComponentParameter(190, "Disabled", _task.Status == TaskStatus.Removed);
            section.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(191);
        builder.AddComponentParameter(192, "Title", Resource.SupportingFiles);
        // The subtitle's format gets the limit 5 and the lower-cased resource word for a task.
        builder.AddComponentParameter(193, "Subtitle", string.Format(Resource.SupportingFilesDescriptionFormat, 5, Resource.Task.ToLower()));
        builder.AddComponentParameter(194, "ChildContent", (RenderFragment)(section =>
        {
            // MaxSize is 20 × 1024 × 1024 = 20,971,520, written as a long literal. The change
            // callback only re-renders and does not set the save flag. Save repeats the 5-file
            // limit check.
            section.OpenComponent<OpFileInput>(195);
            section.AddComponentParameter(196, "Files", _task.Files);
            section.AddComponentParameter(197, "FilesChanged", EventCallback.Factory.Create<ICollection<FileModel>>(this, _ => InvokeAsync(StateHasChanged)));
            section.AddComponentParameter(198, "AcceptedTypeGroups", BriroBex.Portable.Common.Constants.TaskConstants.AllowedFileTypeGroups);
            section.AddComponentParameter(199, "MaxFiles", (int?)5);
            section.AddComponentParameter(200, "MaxSize", 20L * 1024 * 1024);
            section.CloseComponent();
        }));
        builder.CloseComponent();

        // One section per checklist on the model; for templates these come from
        // CreateModelFromTemplate. Each iteration reuses the same sequence numbers, which the diff
        // allows inside a loop.
        foreach (var checklist in _task.Checklists)
        {
            builder.OpenComponent<FormSection>(201);
            builder.AddComponentParameter(202, "Title", checklist.Description);
            builder.AddComponentParameter(203, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<Checklist>(204);
                section.AddComponentParameter(205, "Checkboxes", checklist.Checkboxes);
                section.AddComponentParameter(206, "ChecklistUpdated", EventCallback.Factory.Create(this, () => _saveEnabled = true));
                section.AddComponentParameter(207, "Readonly", _task.Status == TaskStatus.Removed);
                section.AddComponentParameter(208, "ChecklistType", TaskChecklistType.Checklist);
                section.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // Follow-up action checkboxes. Converting one goes through ConvertToTaskClicked, which
        // needs a saved task and may ask to save first.
        builder.OpenComponent<FormSection>(209);
        builder.AddComponentParameter(210, "Title", Resource.FollowUpActions);
        builder.AddComponentParameter(211, "Subtitle", Resource.AddAnyFollowUpActionsToTask);
        builder.AddComponentParameter(212, "ChildContent", (RenderFragment)(section =>
        {
            section.OpenComponent<Checklist>(213);
            section.AddComponentParameter(214, "Checkboxes", _task.FollowUpActions.Checkboxes);
            section.AddComponentParameter(215, "ShowActions", _task.Status != TaskStatus.Removed);
            section.AddComponentParameter(216, "ChecklistUpdated", EventCallback.Factory.Create(this, () => _saveEnabled = true));
            section.AddComponentParameter(217, "ConvertToTaskClicked", EventCallback.Factory.Create<CheckboxModel>(this, ConvertToTaskClicked));
            section.AddComponentParameter(218, "ChecklistType", TaskChecklistType.FollowUpActions);
            section.AddComponentParameter(219, "Readonly", _task.Status == TaskStatus.Removed);
            section.CloseComponent();
        }));
        builder.CloseComponent();

        // Appears only once the task has subtasks. It passes the model's Id and the convertedTask
        // query value to the checklist.
        if (_task.FollowUpActions.Subtasks.Any())
        {
            builder.OpenComponent<FormSection>(220);
            builder.AddComponentParameter(221, "Title", Resource.ConvertedActions);
            builder.AddComponentParameter(222, "Subtitle", Resource.AnyConvertedActionsWillShowHere);
            builder.AddComponentParameter(223, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<Checklist>(224);
                section.AddComponentParameter(225, "Subtasks", _task.FollowUpActions.Subtasks);
                section.AddComponentParameter(226, "ShowActions", _task.Status != TaskStatus.Removed);
                section.AddComponentParameter(227, "TaskId", (long?)_task.Id);
                section.AddComponentParameter(228, "SubtasksUpdated", EventCallback.Factory.Create(this, () => _saveEnabled = true));
                section.AddComponentParameter(229, "ChecklistType", TaskChecklistType.ConvertedActions);
                section.AddComponentParameter(230, "NewlyConvertedTaskId", NewlyConvertedTaskId);
                section.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The created-by line appears only when editing, because a new model has no reporter or
        // creation time yet.
        if (TaskId is not null)
        {
            builder.OpenComponent<BrirobexText>(231);
            builder.AddComponentParameter(232, "Size", FontSize.Small);
            builder.AddComponentParameter(233, "Weight", FontWeight.Medium);
            builder.AddComponentParameter(234, "Class", "mt-6");
            builder.AddComponentParameter(235, "ChildContent", (RenderFragment)(text => text.AddContent(236, FormatCreatedByString())));
            builder.CloseComponent();
        }
    }
    
    /// <summary>
    /// Runs whenever parameters are set, including navigation between two task URLs that reuse this
    /// component. The model source is chosen in order: an existing TaskId first, then a template,
    /// then an action. The first non-null parameter decides the path.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        TaskModel task = null;
        if (TaskId is not null)
        {
            task = await TaskService.GetTask(TaskId.Value);
        }
        else if (TaskTemplateId is not null)
        {
            task = await CreateModelFromTemplate(TaskTemplateId.Value);
        }
        else if (ActionId is not null)
        {
            task = await CreateModelFromAction(ActionId.Value);
        }

        // Covers both the case with no source parameter and any source that returns null. The
        // blank task gets the logged-in user's active company name only when it has no company
        // name yet.
        if (task == null)
        {
            var activeCompanyId = await UserService.GetLoggedInUserAsync(false);
            task = new TaskModel();
            task.CompanyName ??= activeCompanyId.ActiveCompany?.Name;
        }

        // Assignee lists are loaded before _task is assigned, so the first render that includes
        // the form already has its option lists.
        await SetupAssignees(task);

        _task = task;
        // Setting Loading queues a render; the explicit StateHasChanged call after it renders
        // again once this method's work is complete.
        Loading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// A user matches when either the display name or the email matches the search text, using the
    /// MatchesFilter extension.
    /// </summary>
    private static bool UserMatchesSearchTerm(UserProfileModel user, string searchText)
    {
        return user.UserDisplayName.MatchesFilter(searchText) || user.Email.MatchesFilter(searchText);
    }

    /// <summary>
    /// Copies the template's text, colour, visibility, company name and field switches into a new
    /// model. Each checklist item string becomes a checkbox with only its Name set. The loaded
    /// template is also kept in _template.
    /// </summary>
    private async Task<TaskModel> CreateModelFromTemplate(long templateId)
    {
        _template = await TaskTemplatesService.GetTaskTemplate(templateId);

        return new TaskModel
        {
            Title = _template.Name,
            Description = _template.Description,
            Color = _template.Color,
            Visibility = _template.Visibility,
            CompanyName = _template.CompanyName,
            HasPropertyField = _template.HasPropertyField,
            HasColorField = _template.HasColorField,
            HasLocationField = _template.HasLocationField,
            HasDueDateField = _template.HasDueDateField,
            HasVisibilityField = _template.HasVisibilityField,
            Checklists = _template.Checklists.Select(c => new ChecklistModel()
            {
                Description = c.Description,
                Checkboxes = c.Items.Select(i => new CheckboxModel() { Name = i }).ToList()
            }).ToList()
        };
    }

    /// <summary>
    /// The task source takes precedence over the risk source. The source task is loaded and the
    /// checkbox whose Id equals the action id is taken from its follow-up actions. The new task
    /// copies the source's property, company, visibility, colour, location and due date.
    /// </summary>
    private async Task<TaskModel> CreateModelFromAction(long actionId)
    {
        if (ActionFromTaskId != null)
        {
            _actionFromTask = await TaskService.GetTask(ActionFromTaskId.Value);
            var action = _actionFromTask.FollowUpActions.Checkboxes.FirstOrDefault(cb => cb.Id == actionId);
            _saveEnabled = true;

            return new TaskModel
            {
                Title = action?.Name,
                Status = action?.IsChecked == true ? TaskStatus.Completed : TaskStatus.NotStarted,
                Property = _actionFromTask.Property,
                CompanyId = _actionFromTask.CompanyId,
                CompanyName = _actionFromTask.CompanyName,
                Visibility = _actionFromTask.Visibility,
                Color = _actionFromTask.Color,
                Location = _actionFromTask.Location,
                DueDateUtc = _actionFromTask.DueDateUtc
            };
        }

        // Both the risk id and its property id are required. Otherwise null is returned and
        // OnParametersSetAsync falls back to a blank task.
        if (ActionFromRiskId != null && RiskPropertyId is not null)
        {
            var riskDto = await PropertyRiskService.GetRisk(ActionFromRiskId.Value);
            _actionFromRisk = riskDto.ToModel();
            _saveEnabled = true;
            return await CreateTaskModelFromRiskActions(actionId, RiskPropertyId.Value);
        }

        return null;
    }

    /// <summary>
    /// Loads the risk's property as text and takes the management action checkbox whose Id matches.
    /// It uses the risk's description and fixes visibility to ActiveCompany. CompanyId is left
    /// unset, so CreateTask later fills it from the user's active company.
    /// </summary>
    private async Task<TaskModel> CreateTaskModelFromRiskActions(long actionId, long riskPropertyId)
    {
        var property = await PropertyService.GetPropertyTextById(riskPropertyId);
        var action = _actionFromRisk.ManagementActions.Checkboxes.FirstOrDefault(cb => cb.Id == actionId);
        LocationDto location = null;
        if (_actionFromRisk != null)
        {
            // A location is set only when the risk has a location type other than None. The task
            // then gets a single point at the centre of the risk location; CenterPosition is
            // called once for latitude and once for longitude.
            if (_actionFromRisk.Location.Type != RiskLocationType.None)
                location = new LocationDto(_actionFromRisk.Location.CenterPosition().Latitude,
                                           _actionFromRisk.Location.CenterPosition().Longitude);
        }

        return new TaskModel
        {
            Title = action?.Name,
            Status = action?.IsChecked == true ? TaskStatus.Completed : TaskStatus.NotStarted,
            Description = _actionFromRisk?.Description,
            Visibility = TaskVisibility.ActiveCompany,
            Property = property,
            Location = location
        };
    }

    /// <summary>
    /// An Id of 0 marks an unsaved model, which uses the new-task assignee list instead of the
    /// task-specific one. The selection is built from the available list, not from task.Assignees,
    /// so an assigned user missing from the available list does not appear as selected. For
    /// example, if users 1, 2 and 3 are available and the task lists 2 and 9, only 2 is selected.
    /// </summary>
    private async Task SetupAssignees(IReadableTask task)
    {
        var availableUsers = task.Id != 0
            ? (await TaskService.GetAvailableTaskAssignees(task.Id))
            : (await TaskService.GetAvailableAssigneesForNewTask());

        _availableAssignees = availableUsers.OrderBy(u => u.UserDisplayName).ToList();
        _selectedAssignees = _availableAssignees.Where(available => task.Assignees.Any(assigned => assigned.UserId == available.UserId))
                                                .ToList();
    }
    
    /// <summary>
    /// A location picked on the map is stored on the model and counts as an edit.
    /// </summary>
    private void TaskLocationChanged(LocationDto location)
    {
        _task.Location = location;
        _saveEnabled = true;
    }

    /// <summary>
    /// Called by the visibility control; stores the choice and counts as an edit.
    /// </summary>
    private void VisibilityChanged(TaskVisibility visibility)
    {
        _task.Visibility = visibility;
        _saveEnabled = true;
    }

    /// <summary>
    /// Checks the assignee and file limits first and returns with an error before any loading state
    /// or service call. Otherwise it updates or creates, reports the outcome and redirects. For
    /// example, 1001 selected assignees or 6 files stop the save with a message.
    /// </summary>
    private async Task Save()
    {
        if (_selectedAssignees.Count > 1000)
        {
            Snackbar.Add(string.Format(Resource.TaskMaximumAssignees, 1000), Severity.Error);
            return;
        }

        if (_task.Files.Count > 5)
        {
            Snackbar.Add(string.Format(Resource.TooManyFilesMaxX, 5), Severity.Error);
            return;
        }

        // Task.Yield lets the overlay render before the service call starts.
        Loading = true;
        await Task.Yield();

        // Copies the chosen property's id into PropertyId. If no property is chosen, PropertyId
        // keeps whatever value it already had.
        if (_task.Property != null)
        {
            _task.PropertyId = _task.Property.Id;
        }

        TaskModel createdTask = null;
        // A TaskCanceledException shows a message suggesting removing files; any other exception
        // shows a generic error. Both are rethrown, so the success message and redirect are
        // skipped, while the finally block still clears Loading.
        try
        {
            if (TaskId is not null)
            {
                await TaskService.UpdateTask(TaskId.Value, _task);
            }
            else
            {
                createdTask = await CreateTask();
            }
        }
        catch (TaskCanceledException ex)
        {
            Snackbar.Add(string.Format(Resource.HavingTroubleSavingTryRemovingFilesFormat, Resource.Task.ToLower()), Severity.Error);
            throw;
        }
        catch (Exception e)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            throw;
        }
        finally
        {
            Loading = false;
        }

        // After an update createdTask is null, so RedirectPage gets no new id. After a create it
        // gets the new id, which the risk and source-task return URLs receive.
        Snackbar.Add(Resource.Saved, Severity.Success);
        RedirectPage(createdTask?.Id);
    }

    /// <summary>
    /// Fills CompanyId from the user's active company only when the model has none. It records the
    /// template and converted checkbox from the query, and marks the action type as Task or Risk,
    /// with Task winning when both ids are present.
    /// </summary>
    private async Task<TaskModel> CreateTask()
    {
        _task.CompanyId ??= (await UserService.GetLoggedInUserAsync(false)).ActiveCompanyId;

        _task.TemplateId = TaskTemplateId;
        _task.ConvertedCheckboxId = ActionId;

        if (ActionFromTaskId.HasValue)
        {
            _task.ActionType = TaskConversionActionType.Task;
        }
        else if (ActionFromRiskId.HasValue)
        {
            _task.ActionType = TaskConversionActionType.Risk;
        }

        // If creation returns null, this method returns null without the status call, and Save
        // still shows success and redirects to the default target.
        var createdTask = await TaskService.CreateTask(_task);
        if (createdTask is null)
            return null;

        // The chosen status is applied in a second call after creation. For example, a converted
        // action whose checkbox was checked starts as Completed through this call.
        await TaskService.UpdateTaskStatus(createdTask.Id, _task.Status);

        return createdTask;
    }

    /// <summary>
    /// Rebuilds the task's Assignees from _selectedAssignees as new models holding only id, display
    /// name, email and profile image; the list passed to the callback is not read. It counts as an
    /// edit.
    /// </summary>
    private void SelectedAssigneesChanged()
    {
        _task.Assignees = _selectedAssignees.Select(a => new UserProfileModel()
        {
            UserId = a.UserId,
            UserDisplayName = a.UserDisplayName,
            Email = a.Email,
            ProfileImage = a.ProfileImage
        }).ToList();
        _saveEnabled = true;
    }

    /// <summary>
    /// Asks before discarding only when the task is not archived and the form reports unsaved
    /// changes; anything other than Yes keeps the user on the page.
    /// </summary>
    private async Task CancelClicked()
    {
        if (_task.Status != TaskStatus.Removed && _formRef.CanSave)
        {
            var result = await _confirmUnsavedDialogRef.Show(
                Resource.ConfirmUnsavedDialogDiscard,
                Resource.DiscardChanges,
                ButtonType.Destructive);

            if (result != ConfirmationDialog.DialogResult.Yes)
                return;
        }

        RedirectPage();
    }

    /// <summary>
    /// Needs a checkbox with an id and a saved task, because the creation URL is built from both.
    /// With unsaved changes the user must confirm, then the form's own Save must succeed before
    /// leaving; declining or a failed save keeps the page open.
    /// </summary>
    private async Task ConvertToTaskClicked(CheckboxModel checkboxModel)
    {
        if(checkboxModel.Id == null || TaskId == null)
            return;

        if (_formRef.CanSave)
        {
            var result = await _confirmUnsavedDialogRef.Show(
                Resource.ConvertToTaskConfirmUnsavedDialogSubHeading,
                Resource.SaveAndConvert,
                ButtonType.Primary);

            if (result != ConfirmationDialog.DialogResult.Yes)
                return;

            if (!await _formRef.Save())
                return;
        }

        NavigationManager.NavigateTo(PageUrls.Tasks.Create(TaskId.Value, checkboxModel.Id.Value));
    }

    /// <summary>
    /// Archiving asks for confirmation through the dialog, while unarchiving an archived task runs
    /// at once with no dialog.
    /// </summary>
    private async Task OpenArchiveTaskDialog()
    {
        if (_task.Status == TaskStatus.Removed)
        {
            await ArchiveOrUnarchiveTask();
            return;
        }

        _archiveTaskVisible = true;
    }

    /// <summary>
    /// Does nothing while creating. A null result from the status call leaves the page open and
    /// only clears Loading; no error message is shown.
    /// </summary>
    private async Task ArchiveOrUnarchiveTask()
    {
        if (TaskId is null)
            return;

        Loading = true;

        // Toggles between Removed and NotStarted. For example, an archived task returns as
        // NotStarted, and a Completed task becomes Removed. Unarchiving does not restore the
        // status it had before.
        var status = _task.Status == TaskStatus.Removed ? TaskStatus.NotStarted : TaskStatus.Removed;
        var result = await TaskService.UpdateTaskStatus(TaskId.Value, status);

        if (result != null)
        {
            Snackbar.Add(Resource.Saved, Severity.Success);
            RedirectPage();
        }
        else
        {
            Loading = false;
        }
    }

    /// <summary>
    /// Uses the loaded model's Id. On success it shows the Removed message and redirects; on
    /// failure it shows an error and clears Loading so the user can try again.
    /// </summary>
    private async Task DeleteTask()
    {
        Loading = true;

        if (await TaskService.DeleteTask(_task.Id))
        {
            Snackbar.Add(Resource.Removed, Severity.Success);
            RedirectPage();
        }
        else
        {
            Snackbar.Add(Resource.DeletionFailed, Severity.Error);
            Loading = false;
        }
    }

    /// <summary>
    /// The default target is the task list. For a converted risk action it is the risk page, or
    /// ReturnUrl when riskCompany was given and ReturnUrl is local. For a converted task action it
    /// is the source task's edit page. A Dashboard ReturnPage overrides all of these.
    /// </summary>
    private void RedirectPage(long? newlyCreatedTaskId = null)
    {
        var redirectUrl = PageUrls.Tasks.List();

        if (ActionId is not null)
        {
            if (ActionFromRiskId is not null && RiskPropertyId is not null)
            {
                // For example, with riskCompany=4 and a ReturnUrl of /companies/4/risks, the user
                // returns there. Without riskCompany, or with a ReturnUrl outside the base URI,
                // the risk page for RiskPropertyId and ActionFromRiskId is used instead, carrying
                // the new task id.
                redirectUrl = RiskCompanyId is null || !IsLocalUrl(ReturnUrl)
                    ? PageUrls.Properties.Risks(RiskPropertyId.Value, ActionFromRiskId.Value, newlyCreatedTaskId)
                    : ReturnUrl;
            }
            else if (ActionFromTaskId is not null)
            {
                redirectUrl = PageUrls.Tasks.Edit(ActionFromTaskId.Value, newlyCreatedTaskId);
            }
        }

        if (ReturnPage == (int)EditTaskReturnPage.Dashboard)
        {
            // A relative value, so NavigationManager resolves it against the app's base URI.
            redirectUrl = "dashboard";
        }

        NavigationManager.NavigateTo(redirectUrl);
    }

    private bool IsLocalUrl(string url)
    {
        return !string.IsNullOrWhiteSpace(url)
            && Uri.TryCreate(new Uri(NavigationManager.BaseUri), url, out var target)
            && target.AbsoluteUri.StartsWith(NavigationManager.BaseUri, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// MarkupString is rendered as raw HTML, so the reporter name, the local creation date and the
    /// company name are HTML-encoded before being inserted into the markup format. The company
    /// variant is used only when the model has a non-blank company name.
    /// </summary>
    private MarkupString FormatCreatedByString()
    {
        if (!string.IsNullOrWhiteSpace(_task.CompanyName))
        {
            return new MarkupString(string.Format(Resource.TaskCreatedByCreatedOnOwnedByMarkup,
                WebUtility.HtmlEncode(_task.Reporter.UserDisplayName),
                WebUtility.HtmlEncode(_task.CreatedUtc.ToLocalDateString()),
                WebUtility.HtmlEncode(_task.CompanyName)));
        }

        return new MarkupString(string.Format(Resource.TaskCreatedByCreatedOnMarkup,
            WebUtility.HtmlEncode(_task.Reporter.UserDisplayName),
            WebUtility.HtmlEncode(_task.CreatedUtc.ToLocalDateString())));
    }

    /// <summary>
    /// Leaves through the same redirect rules as Cancel, but without the unsaved-changes prompt.
    /// </summary>
    private void GoBack()
    {
        RedirectPage();
    }

    /// <summary>
    /// Opens the given URL in a new browser tab through window.open with target _blank, so this
    /// page stays open.
    /// </summary>
    private async Task DirectToFeaturePage(string featureUrl)
    {
        await JsRuntime.InvokeVoidAsync("window.open", featureUrl, "_blank");
    }
}
