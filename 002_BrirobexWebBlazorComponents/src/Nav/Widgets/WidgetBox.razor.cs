/*
 * Chooses which nav widget to show from the Widget parameter. It renders exactly one of
 * ExampleWidget, InTrialWidget or StartTrialWidget, or nothing for None and for any undefined enum
 * value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Nav.Widgets;

public class WidgetBox : ComponentBase
{
    [Parameter]
    public WidgetType Widget { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each case has its own sequence number, so the diff sees a change of Widget as a
        // different frame.
        switch (Widget)
        {
            case WidgetType.None:
                break;
            case WidgetType.Example:
                builder.OpenComponent<ExampleWidget>((0));
                builder.CloseComponent();
                break;
            case WidgetType.InTrial:
                builder.OpenComponent<InTrialWidget>((1));
                builder.CloseComponent();
                break;
            case WidgetType.StartTrial:
                builder.OpenComponent<StartTrialWidget>((2));
                builder.CloseComponent();
                break;
            default:
                break;
        }
    }

    public enum WidgetType
    {
        None = 0,
        Example = 1,
        InTrial = 2,
        StartTrial = 3,
    }
}
