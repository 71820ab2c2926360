/*
 * Renders an HTML form whose submit event validates a list of registered IOpFormField objects and
 * then raises either OnValidSubmit or OnInvalidSubmit, unless an OnSubmit handler takes over. The
 * form cascades itself to its ChildContent, so descendants can receive it and register with Add
 * and Remove. Validate and FirstInvalidElementIdOrNull both walk that list in registration order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;

namespace Brirobex.WebBlazor.Components.Forms;

public class OpForm : ComponentBase, IOpForm
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "form");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Class);
        builder.AddAttribute(3, "style", Style);
        builder.AddAttribute(4, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, HandleFormSubmit));
        // The email is placed in an input that is hidden and disabled, so the user can neither see
        // nor edit it.
        if (!string.IsNullOrWhiteSpace(EmailForHubspot))
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "style", "display: none;");
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "type", "email");
            builder.AddAttribute(9, "value", EmailForHubspot);
            builder.AddAttribute(10, "disabled");
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenComponent<CascadingValue<OpForm>>(11);
        builder.AddComponentParameter(12, "Value", this);
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)((builder2) =>
        {
            builder2.AddContent(14, ChildContent);
        }
        ));
        builder.CloseComponent();
        builder.CloseElement();
    }

    [Parameter]
    public EventCallback OnSubmit { get; set; }
    [Parameter]
    public EventCallback OnValidSubmit { get; set; }
    [Parameter]
    public EventCallback OnInvalidSubmit { get; set; }
    [Parameter]
    public bool SubmitToHubspot { get; set; }
    [Parameter]
    public string EmailForHubspot { get; set; }
    [Parameter]
    public string Id { get; set; }
    [Parameter]
    public string Class { get; set; }
    [Parameter]
    public string Style { get; set; }
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    private List<IOpFormField> _formFields = new();

    /// <summary>
    /// Calls Validate on each field, then returns if all the fields are valid.
    /// </summary>
    public async Task<bool> Validate()
    {
        var valid = true;
        foreach (var field in _formFields)
        {
            // validStep is awaited before the AND, so every field validates even after one fails:
            // for results true, false, true, all three run and the result is false.
            var currentlyValid = valid;
            var validStep = await field.Validate();
            valid = currentlyValid && validStep;
        }
        return valid;
    }

    /// <summary>
    /// Validates every field and returns the element id of the first invalid one in list order, or
    /// null when the list is empty or all fields pass.
    /// </summary>
    public async Task<string> FirstInvalidElementIdOrNull()
    {
        string firstInvalidElementId = null;
        foreach (var field in _formFields)
        {
            var fieldValid = await field.Validate();
            if (firstInvalidElementId == null && !fieldValid)
            {
                firstInvalidElementId = field.GetElementId();
                // A null id is logged as well and leaves the result null, so a later invalid field
                // can still supply its id; a blank non-null id is kept.
                if (string.IsNullOrWhiteSpace(firstInvalidElementId))
                {
                    Log.Error("GetElementId returned a whitespace string");
                }
            }
        }
        return firstInvalidElementId;
    }

    public void Add(IOpFormField formField)
    {
        _formFields.Add(formField);
    }
    public void Remove(IOpFormField formField)
    {
        _formFields.Remove(formField);
    }

    public int CountFields()
    {
        return _formFields.Count;
    }

    public void RemoveAllFields()
    {
        _formFields = new List<IOpFormField>();
    }

    private async Task HandleFormSubmit()
    {
        // An OnSubmit handler replaces the built-in flow: no validation runs, and neither
        // OnValidSubmit nor OnInvalidSubmit is raised.
        if (OnSubmit.HasDelegate)
        {
            await OnSubmit.InvokeAsync();
        }
        else if (await Validate())
            await OnValidSubmit.InvokeAsync();
        else
            await OnInvalidSubmit.InvokeAsync();
    }

}
