/*
 * Shows a task's status as either a read-only badge or an on/off chip. Active tasks get a badge
 * that can't be changed from here. Any other status gets a toggle chip, and toggling it reports
 * Enabled or Disabled through StatusChanged. The Status and StatusChanged pair follows Blazor's
 * two-way binding convention. Status is never changed inside the component, so the parent must
 * store the new value for the chip to stay in its new state.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Chips;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Tasks
{
    public class TaskStatusToggle : ComponentBase
    {
        [Parameter]
        public TaskStatus Status { get; set; }

        [Parameter]
        public EventCallback<TaskStatus> StatusChanged { get; set; }


        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (Status == TaskStatus.Active)
            {
                __builder.OpenComponent<OpBadge>(0);
                __builder.AddComponentParameter(1, nameof(OpBadge.Text), Status.GetDescriptionFromEnumValue());
                __builder.AddComponentParameter(2, nameof(OpBadge.Color), BadgeColor.Default);
                __builder.AddComponentParameter(3, nameof(OpBadge.Size), BadgeSize.Md);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<OpToggleChip>(4);
                __builder.AddComponentParameter(5, nameof(OpToggleChip.Text), Status.GetDescriptionFromEnumValue());
                __builder.AddComponentParameter(6, nameof(OpToggleChip.Size), OpChipSize.Sm);
                __builder.AddComponentParameter(7, nameof(OpToggleChip.Variant), OpToggleChipVariant.Secondary);
                // Every status except Disabled, including Enabled, shows as selected. For example,
                // with Status set to Disabled the chip is unselected, and selecting it passes
                // true, so StatusChanged receives Enabled. Deselecting from Enabled passes false
                // and reports Disabled.
                __builder.AddComponentParameter(8, nameof(OpToggleChip.Selected), (Status != TaskStatus.Disabled));
                __builder.AddComponentParameter(9, nameof(OpToggleChip.SelectedChanged), EventCallback.Factory.Create<bool>(this, (value) => StatusChanged.InvokeAsync((value ? TaskStatus.Enabled : TaskStatus.Disabled))));
                __builder.CloseComponent();
            }
        }
    }
}
