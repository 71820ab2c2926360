/*
 * Presents a plain bool as a two-option radio group, does not repeat or repeats. HasSchedule picks
 * the selected radio, and a new selection is reported back as a bool through HasScheduleChanged,
 * which fits two-way binding from a parent.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums.Tasks;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Tasks;

public class TaskRecurringControl : ComponentBase
{
    [Parameter] public bool HasSchedule { get; set; }
    [Parameter] public EventCallback<bool> HasScheduleChanged { get; set; }

    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexRadioGroup<TaskRecurringStatus>>(0);
        // The selection reflects only HasSchedule. If the parent does not update HasSchedule after
        // HasScheduleChanged fires, the next render selects the old option again.
        builder.AddComponentParameter(1, "SelectedValue",
            HasSchedule ? TaskRecurringStatus.Repeats : TaskRecurringStatus.DoesNotRepeat);
        builder.AddComponentParameter(2, "SelectedValueChanged",
            EventCallback.Factory.Create<TaskRecurringStatus>(this, SelectionChanged));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildOptions);
        builder.CloseComponent();
    }

    private void BuildOptions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexRadio<TaskRecurringStatus>>(4);
        builder.AddComponentParameter(5, "Value", TaskRecurringStatus.DoesNotRepeat);
        // Disabled is applied to each radio individually, not to the group.
        builder.AddComponentParameter(6, "Disabled", Disabled);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, Resource.DoesNotRepeat)));
        builder.CloseComponent();

        builder.AddMarkupContent(9, "\r\n    ");

        builder.OpenComponent<BrirobexRadio<TaskRecurringStatus>>(10);
        builder.AddComponentParameter(11, "Value", TaskRecurringStatus.Repeats);
        builder.AddComponentParameter(12, "Disabled", Disabled);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(14, Resource.Repeats)));
        builder.CloseComponent();
    }

    private async Task SelectionChanged(TaskRecurringStatus newStatus)
    {
        // Repeats maps to true and any other value to false.
        await HasScheduleChanged.InvokeAsync(newStatus == TaskRecurringStatus.Repeats);
    }
}
