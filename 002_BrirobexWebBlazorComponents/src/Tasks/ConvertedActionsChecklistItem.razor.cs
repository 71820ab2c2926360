/*
 * Renders one subtask of a checklist as a bordered card with three parts: a checkbox for its
 * completed state, its name as a link to the edit page or as plain text, and an optional menu with
 * edit and remove entries. The link and the edit entry depend on _isTaskEnabled, which is read
 * once from ITaskService at initialization. When the feature is off, the name is plain text and
 * the edit entry is a disabled copy under a paywall tooltip. Toggling the checkbox writes the new
 * status into the Subtask object passed in and raises SubtaskUpdated. A new item asks the
 * page-scroll interop wrapper to scroll to its element after its first render.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Tasks;

public class ConvertedActionsChecklistItem : ComponentBase
{
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ITaskService TaskService { get; set; }

    [Parameter] public SubtaskModel Subtask { get; set; }

    [Parameter] public EventCallback SubtaskUpdated { get; set; }
    [Parameter] public EventCallback OnRemoveClicked { get; set; }
    [Parameter] public bool ShowActions { get; set; }
    [Parameter] public bool IsNew { get; set; }
    [Parameter] public bool Readonly { get; set; }

    /// <summary>
    /// Stays false until IsTasksFeatureEnabled returns. If that call does not complete
    /// synchronously, Blazor renders once in between, so the first render shows the plain-text name
    /// and the tooltip-wrapped disabled edit entry.
    /// </summary>
    private bool _isTaskEnabled;
    /// <summary>
    /// Id of the inner div emitted in BuildCardContent, used as the scroll target; for example,
    /// TaskId 42 gives "subtask-42". The null-conditional only covers this property, because
    /// rendering dereferences Subtask directly, so the parameter must be set.
    /// </summary>
    private string ElementId => $"subtask-{Subtask?.TaskId}";

    #region Lifecycle
    protected override async Task OnInitializedAsync()
    {
        _isTaskEnabled = await TaskService.IsTasksFeatureEnabled();
    }

    protected override async Task OnAfterRenderAsync(bool firstLoad)
    {
        await base.OnAfterRenderAsync(firstLoad);

        // Scrolling runs at most once per component instance and only for items flagged IsNew. The
        // target element already exists on that first render because the div carrying ElementId is
        // emitted in both feature branches.
        if (!firstLoad || !IsNew)
            return;

        var scrollPageJs = new InteropWrappers.PageScrollInteropWrapper(JsRuntime);
        await scrollPageJs.Init();
        await scrollPageJs.ScrollToTop(ElementId);
    }
    #endregion Lifecycle

    #region Rendering
    /// <summary>
    /// The sequence numbers here and in the fragment methods are constants unique per call site,
    /// which Blazor's diffing uses to match frames between renders; they must not be computed at
    /// runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<Card>(1);
        builder.AddComponentParameter(2, "HasBorder", true);
        builder.AddComponentParameter(3, "HasShadow", false);
        builder.AddComponentParameter(4, "Class", "checklist-item-card");
        builder.AddComponentParameter(5, "ContentClass", "d-flex pa-3 gap-3");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex gap-2 w100");
        builder.AddAttribute(9, "id", ElementId);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "d-flex gap-2 w100");

        builder.OpenComponent<BrirobexCheckbox>(12);
        // Checked is derived from the status through IsCompleted, while CheckedChanged does the
        // reverse mapping.
        builder.AddComponentParameter(13, "Checked", Subtask.TaskStatus.IsCompleted());
        builder.AddComponentParameter(14, "CheckedChanged", EventCallback.Factory.Create<bool>(this, CheckedChanged));
        builder.AddComponentParameter(15, "Size", CheckboxSize.Md);
        // Only the checkbox honours Readonly; the link and menu entries are disabled by edit
        // permission alone.
        builder.AddComponentParameter(16, "Disabled", !Subtask.HasEditPermission || Readonly);
        builder.CloseComponent();

        if (_isTaskEnabled)
        {
            builder.OpenComponent<MudBlazor.MudLink>(17);
            // Same edit-page URL as the Edit menu entry below, built from this subtask's TaskId.
            builder.AddComponentParameter(18, "Href", PageUrls.Tasks.Edit(Subtask.TaskId, null, false));
            builder.AddComponentParameter(19, "Disabled", !Subtask.HasEditPermission);
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(content => content.AddContent(21, Subtask.Name)));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<BrirobexText>(22);
            builder.AddComponentParameter(23, "Size", default(FontSize));
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, Subtask.Name)));
            builder.CloseComponent();
        }

        builder.CloseElement();

        if (ShowActions)
        {
            builder.OpenComponent<BrirobexMenu>(26);
            builder.AddComponentParameter(27, "Size", MudBlazor.Size.Small);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)BuildMenuContent);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    private void BuildMenuContent(RenderTreeBuilder builder)
    {
        if (_isTaskEnabled)
        {
            builder.OpenComponent<BrirobexMenuItem>(29);
            builder.AddComponentParameter(30, "Icon", "icon-edit-05");
            builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => NavigationManager.NavigateTo(PageUrls.Tasks.Edit(Subtask.TaskId, null, false))));
            builder.AddComponentParameter(32, "Disabled", !Subtask.HasEditPermission);
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(content => content.AddContent(34, Resource.Edit)));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudBlazor.MudTooltip>(35);
            builder.AddComponentParameter(36, "Text", Resource.PaywallPropertyCompleteToolTip);
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenComponent<BrirobexMenuItem>(38);
                tooltip.AddComponentParameter(39, "Icon", "icon-edit-05");
                tooltip.AddComponentParameter(40, "Disabled", true);
                tooltip.AddAttribute(41, "ChildContent", (RenderFragment)(content => content.AddContent(42, Resource.Edit)));
                tooltip.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The Remove entry appears only when the parent wired up OnRemoveClicked, and a click is
        // passed straight to that callback.
        if (OnRemoveClicked.HasDelegate)
        {
            builder.OpenComponent<BrirobexMenuItem>(43);
            builder.AddComponentParameter(44, "Icon", "icon-trash-01");
            builder.AddComponentParameter(45, "Destructive", true);
            builder.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRemoveClicked));
            builder.AddComponentParameter(47, "Disabled", !Subtask.HasEditPermission);
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(content => content.AddContent(49, Resource.Remove)));
            builder.CloseComponent();
        }
    }
    #endregion Rendering

    /// <summary>
    /// Ticked sets Completed and unticked sets New, whatever the status was before completion. The
    /// Subtask instance is changed in place, so the parent's own object already holds the new
    /// status when SubtaskUpdated is raised; nothing is saved here.
    /// </summary>
    private async Task CheckedChanged(bool check)
    {
        Subtask.TaskStatus = check
            ? BriroBex.Portable.Common.Enums.Tasks.TaskStatus.Completed
            : BriroBex.Portable.Common.Enums.Tasks.TaskStatus.New;

        await SubtaskUpdated.InvokeAsync();
    }
}
