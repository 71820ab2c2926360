/*
 * Wraps an OpForm in a styled div and passes it this component's id, EmailForHubspot value and
 * valid-submit callback. The caller's Fields go into a field container, followed by the Footer.
 * The rendered OpForm is captured so that Validate can delegate to it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Forms;

public class BasicForm : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", Style);
        builder.AddAttribute(2, "Class", Class);
        builder.AddAttribute(3, "b-y1cpl5923a");
        builder.OpenComponent<OpForm>(4);
        builder.AddComponentParameter(5, "Id", Id);
        // No OnSubmit is passed, so on submit the OpForm validates its registered fields and
        // raises this callback only when they all pass.
        builder.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create(this, OnValidSubmit));
        builder.AddComponentParameter(7, "Class", "basic-form");
        builder.AddComponentParameter(8, "EmailForHubspot", EmailForHubspot);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)((builder2) =>
        {
            builder2.OpenElement(10, "div");
            // When FieldContainerClass is null, the class is just "basic-form-fields " with a
            // trailing space.
            builder2.AddAttribute(11, "class", "basic-form-fields " + FieldContainerClass);
            builder2.AddAttribute(12, "b-y1cpl5923a");
            builder2.AddContent(13, Fields);
            builder2.CloseElement();
            builder2.AddMarkupContent(14, "\r\n        ");
            builder2.AddContent(15, Footer);
        }
        ));
        builder.AddComponentReferenceCapture(16, obj =>
        {
            _form = (OpForm)obj;
        });
        builder.CloseComponent();
        builder.CloseElement();
    }

    [Parameter]
    public RenderFragment Fields { get; set; }
    [Parameter]
    public RenderFragment Footer { get; set; }
    [Parameter]
    public EventCallback OnValidSubmit { get; set; }
    [Parameter]
    public string Id { get; set; }
    [Parameter]
    public string EmailForHubspot { get; set; }
    [Parameter]
    public string Style { get; set; }
    [Parameter]
    public string FieldContainerClass { get; set; }
    [Parameter]
    public string Class { get; set; }

    OpForm _form;

    /// <summary>
    /// _form is set by the reference capture during rendering, so calling this before the first
    /// render dereferences null.
    /// </summary>
    public async Task<bool> Validate()
    {
        return await _form.Validate();
    }
}
