/*
 * Renders one linked task as a bordered card row with a completion checkbox, the task name, an
 * optional New badge and an optional actions menu. Whether the tasks feature is enabled is fetched
 * once from the task service at initialization. That flag decides whether the name becomes an edit
 * link and whether the menu's Edit item works. Ticking the checkbox changes the status on the
 * passed-in model itself and then raises TaskUpdated, so saving is left to the parent. After the
 * first render with IsNew set, the page scrolls to this item's element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Tasks
{
    public class LinkedTaskItem : ComponentBase
    {

        /// <summary>
        /// Must be set before the first render, because the card content dereferences it with the
        /// null-forgiving operator.
        /// </summary>
        [Parameter]
        public LinkedTaskModel? Task { get; set; }

        [Parameter]
        public EventCallback TaskUpdated { get; set; }

        [Parameter]
        public EventCallback OnRemoveClicked { get; set; }

        [Parameter]
        public bool ShowActions { get; set; }

        /// <summary>
        /// Only triggers the scroll after the first render; the New badge reads the model's own
        /// IsNew instead.
        /// </summary>
        [Parameter]
        public bool IsNew { get; set; }

        /// <summary>
        /// Disables only the checkbox; the menu items are gated by edit permission alone.
        /// </summary>
        [Parameter] 
        public bool Readonly { get; set; }

        /// <summary>
        /// Used both as the DOM id and as the scroll target, so the two stay in step; a TaskId of
        /// 42 gives "linkedtask-42".
        /// </summary>
        private string ElementId => $"linkedtask-{Task?.TaskId}";

        /// <summary>
        /// Stays false until the awaited feature check completes, so a render that happens before
        /// then shows plain text and the disabled, tooltip-wrapped Edit item.
        /// </summary>
        private bool _isTaskEnabled;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pb-4");
            builder.OpenComponent<Card>(2);
            builder.AddComponentParameter(3, "HasBorder", true);
            builder.AddComponentParameter(4, "HasShadow", false);
            builder.AddComponentParameter(5, "ContentClass", "d-flex pa-3 gap-3");
            // The card body is passed as a fragment, so RenderCardContent runs when Card renders
            // its child content.
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)RenderCardContent);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex gap-2 w100");
            builder.AddAttribute(2, "id", ElementId);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex gap-2 w100");

            builder.OpenComponent<BrirobexCheckbox>(5);
            // Checked state comes from whether the model's status counts as completed; it is not
            // kept as local state.
            builder.AddComponentParameter(6, "Checked", Task!.TaskStatus.IsCompleted());
            builder.AddComponentParameter(7, "CheckedChanged", EventCallback.Factory.Create<bool>(this, CheckedChanged));
            builder.AddComponentParameter(8, "Size", CheckboxSize.Md);
            // Disabled if the user lacks edit permission or the component is read-only.
            builder.AddComponentParameter(9, "Disabled", !Task.HasEditPermission || Readonly);
            builder.CloseComponent();

            // The link and the plain-text branches use separate sequence numbers (10–15 and
            // 16–18), so the diff treats them as different frames when the flag flips.
            if (_isTaskEnabled && Task.HasEditPermission)
            {
                builder.OpenElement(10, "a");
                builder.AddAttribute(11, "href", PageUrls.Tasks.Edit(Task.TaskId));
                builder.AddAttribute(12, "target", "_blank");
                builder.AddAttribute(13, "class", "link");
                builder.AddAttribute(14, "style", "margin-right:  auto;");
                builder.AddContent(15, Task.Name);
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<BrirobexText>(16);
                builder.AddComponentParameter(17, "Size", FontSize.Xs);
                builder.AddComponentParameter(18, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, Task.Name)));
                builder.CloseComponent();
            }

            builder.CloseElement();

            // Each flag is checked on its own, so any mix of badge and menu can appear.
            if (Task.IsNew)
            {
                builder.OpenComponent<OpBadge>(19);
                builder.AddComponentParameter(20, "Text", Resource.New);
                builder.AddComponentParameter(21, "Color", BadgeColor.New);
                builder.AddComponentParameter(22, "Variant", BadgeVariant.Primary);
                builder.AddComponentParameter(23, "class", "align-self-center");
                builder.CloseComponent();
            }

            if (ShowActions)
            {
                builder.OpenComponent<BrirobexMenu>(24);
                builder.AddComponentParameter(25, "Size", MudBlazor.Size.Small);
                builder.AddComponentParameter(26, "ChildContent", (RenderFragment)RenderMenuItems);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderMenuItems(RenderTreeBuilder builder)
        {
            // With the feature enabled, Edit opens the task in a new tab but is still disabled
            // without edit permission.
            if (_isTaskEnabled)
            {
                builder.OpenComponent<BrirobexMenuItem>(0);
                builder.AddComponentParameter(1, "Icon", "icon-edit-05");
                builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditTask(Task!.TaskId)));
                builder.AddComponentParameter(3, "Disabled", !Task!.HasEditPermission);
                builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(0, Resource.Edit)));
                builder.CloseComponent();
            }
            else
            {
                // With the feature disabled, Edit is always disabled and wrapped in a tooltip that
                // explains why.
                builder.OpenComponent<MudBlazor.MudTooltip>(5);
                builder.AddComponentParameter(6, "Text", Resource.PaywallPropertyCompleteToolTip);
                builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(tooltipBuilder =>
                {
                    tooltipBuilder.OpenComponent<BrirobexMenuItem>(0);
                    tooltipBuilder.AddComponentParameter(1, "Icon", "icon-edit-05");
                    tooltipBuilder.AddComponentParameter(2, "Disabled", true);
                    tooltipBuilder.AddComponentParameter(3, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(0, Resource.Edit)));
                    tooltipBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // Remove appears only when the parent has bound a handler, and it is disabled without
            // edit permission.
            if (OnRemoveClicked.HasDelegate)
            {
                builder.OpenComponent<BrirobexMenuItem>(8);
                builder.AddComponentParameter(9, "Icon", "icon-trash-01");
                builder.AddComponentParameter(10, "Destructive", true);
                builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRemoveClicked));
                builder.AddComponentParameter(12, "Disabled", !Task!.HasEditPermission);
                builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(0, Resource.Remove)));
                builder.CloseComponent();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Awaiting here lets Blazor render once with the flag false and then render again when
            // the result arrives.
            _isTaskEnabled = await TaskService.IsTasksFeatureEnabled();
        }

        protected override async Task OnAfterRenderAsync(bool firstLoad)
        {
            await base.OnAfterRenderAsync(firstLoad);
            // The check runs after rendering so the element with ElementId exists in the DOM, and
            // only on the first render so later re-renders don't scroll again.
            if (firstLoad && IsNew)
            {
                var scrollPageJs = new PageScrollInteropWrapper(JsRuntime);
                // The wrapper is initialized before the scroll call on every use, because a new
                // one is created each time.
                await scrollPageJs.Init();
                await scrollPageJs.ScrollToTop(ElementId);
            }
        }

        private async Task CheckedChanged(bool check)
        {
            // Writes to the model instance shared with the parent; for example, unticking sets
            // Incomplete, and TaskUpdated then fires with no arguments.
            Task!.TaskStatus = check ? TaskStatus.Complete : TaskStatus.Incomplete;
            await TaskUpdated.InvokeAsync();
        }

        private async Task EditTask(long taskId)
        {
            // Calls the browser's window.open with the same edit URL as the name link, opening it
            // in a new tab.
            await JsRuntime.InvokeVoidAsync("open", PageUrls.Tasks.Edit(taskId), "_blank");
        }

        [Inject]
        private IJSRuntime JsRuntime { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private ITaskService TaskService { get; set; } = null!;
    }
}
