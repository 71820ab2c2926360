/*
 * Renders a MudBlazor MudForm containing three things: a page header with Cancel and Save buttons,
 * the caller's form content, and an optional footer that repeats those buttons. Both Save buttons
 * call Save, which validates the MudForm and every registered IOpFormField before raising OnSave.
 * The MudForm instance is captured into _form, which CanSave and Validate read. Changes to its
 * validity or touched state trigger a re-render so the buttons' Disabled states are recomputed
 * from CanSave. The component cascades itself to its content so that descendants can register
 * fields.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Shared;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Forms;

public class StandardForm : ComponentBase, IOpForm
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudForm>(0);
        // Both callbacks ignore the bool they receive and only re-render; the enabled state comes
        // from CanSave reading _form.IsTouched.
        builder.AddComponentParameter(1, "IsValidChanged", EventCallback.Factory.Create<bool>(this, ButtonStateChanged));
        builder.AddComponentParameter(2, "IsTouchedChanged", EventCallback.Factory.Create<bool>(this, ButtonStateChanged));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)((builder2) =>
        {
            builder2.OpenElement(4, "div");
            builder2.AddAttribute(5, "class", HeaderClass);
            builder2.OpenComponent<PageHeader>(6);
            builder2.AddComponentParameter(7, "Header", Title);
            builder2.AddComponentParameter(8, "SubHeader", Subtitle);
            builder2.AddComponentParameter(9, "BackButtonClicked", EventCallback.Factory.Create(this, BackButtonClicked));
            builder2.AddAttribute(10, "HeaderPrefix", (RenderFragment)((builder3) =>
            {
                builder3.AddContent(11, HeaderPrefix);
            }
            ));
            // Header actions render in the order LeftControls, Cancel, Save, RightControls; both
            // buttons here are small, while the footer pair uses the default size.
            builder2.AddAttribute(12, "HeaderActions", (RenderFragment)((builder3) =>
            {
                builder3.AddContent(13, LeftControls);
                builder3.AddMarkupContent(14, "\r\n                ");
                builder3.OpenComponent<BrirobexButton>(15);
                builder3.AddComponentParameter(16, "Type", ButtonType.Tertiary);
                builder3.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
                // Cancel is disabled while IsLoading but shows no spinner; only Save receives the
                // Loading flag.
                builder3.AddComponentParameter(18, "Disabled", IsLoading);
                builder3.AddComponentParameter(19, "Size", ButtonSize.Sm);
                builder3.AddAttribute(20, "ChildContent", (RenderFragment)((builder4) =>
                {
                    builder4.AddContent(21, Resources.Resource.Cancel);
                }
                ));
                builder3.CloseComponent();
                builder3.AddMarkupContent(22, "\r\n                ");
                builder3.OpenComponent<BrirobexButton>(23);
                builder3.AddComponentParameter(24, "Type", ButtonType.Primary);
                builder3.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                builder3.AddComponentParameter(26, "Disabled", !CanSave);
                builder3.AddComponentParameter(27, "Size", ButtonSize.Sm);
                builder3.AddComponentParameter(28, "Loading", IsLoading);
                builder3.AddAttribute(29, "ChildContent", (RenderFragment)((builder4) =>
                {
                    builder4.AddContent(30, Resources.Resource.Save);
                }
                ));
                builder3.CloseComponent();
                builder3.AddMarkupContent(31, "\r\n                ");
                builder3.AddContent(32, RightControls);
            }
            ));
            builder2.CloseComponent();
            builder2.CloseElement();
            builder2.AddMarkupContent(33, "\r\n\r\n    ");
            // Cascades this StandardForm, not the MudForm, to MainContent, so nested fields can
            // call Add and Remove on it.
            builder2.OpenComponent<CascadingValue<StandardForm>>(34);
            builder2.AddComponentParameter(35, "Value", this);
            builder2.AddComponentParameter(36, "ChildContent", (RenderFragment)((builder3) =>
            {
                builder3.AddContent(37, MainContent);
            }
            ));
            builder2.CloseComponent();
            // ShowFooterButtons defaults to true, so the footer pair appears unless a caller turns
            // it off.
            if (ShowFooterButtons)
            {
                builder2.OpenElement(38, "div");
                builder2.AddAttribute(39, "class", "my-4 gap-4 d-flex justify-end");
                builder2.OpenComponent<BrirobexButton>(40);
                builder2.AddComponentParameter(41, "Type", ButtonType.Tertiary);
                builder2.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
                builder2.AddComponentParameter(43, "Disabled", IsLoading);
                builder2.AddAttribute(44, "ChildContent", (RenderFragment)((builder3) =>
                {
                    builder3.AddContent(45, Resources.Resource.Cancel);
                }
                ));
                builder2.CloseComponent();
                builder2.AddMarkupContent(46, "\r\n            ");
                builder2.OpenComponent<BrirobexButton>(47);
                builder2.AddComponentParameter(48, "Type", ButtonType.Primary);
                builder2.AddComponentParameter(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                builder2.AddComponentParameter(50, "Disabled", !CanSave);
                builder2.AddComponentParameter(51, "Loading", IsLoading);
                builder2.AddAttribute(52, "ChildContent", (RenderFragment)((builder3) =>
                {
                    builder3.AddContent(53, Resources.Resource.Save);
                }
                ));
                builder2.CloseComponent();
                builder2.CloseElement();
            }
        }
        ));
        // _form stays null until this capture runs. Validate reads it with no null check, so
        // Validate needs the form to have rendered first.
        builder.AddComponentReferenceCapture(54, (object obj) =>
        {
            _form = (MudBlazor.MudForm)obj;
        }
        );
        builder.CloseComponent();
    }

    MudBlazor.MudForm _form;

    [Parameter]
    public string Title { get; set; }
    [Parameter]
    public string Subtitle { get; set; }
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public RenderFragment FormContent { get; set; }
    [Parameter]
    public RenderFragment LeftControls { get; set; }
    [Parameter]
    public RenderFragment RightControls { get; set; }
    [Parameter]
    public RenderFragment HeaderPrefix { get; set; }
    [Parameter]
    public bool IsLoading { get; set; } = false;
    [Parameter]
    public EventCallback OnCancel { get; set; }
    [Parameter]
    public EventCallback OnSave { get; set; }
    [Parameter]
    public bool SaveEnabled { get; set; }
    [Parameter]
    public bool IgnoreFormTouch { get; set; }
    [Parameter]
    public string HeaderClass { get; set; }
    [Parameter]
    public bool ShowBottomSaveBar { get; set; } = true;
    [Parameter]
    public EventCallback BackButtonClicked { get; set; }
    [Parameter]
    public bool ShowFooterButtons { get; set; } = true;
    [Parameter]
    public bool SaveDisabled { get; set; }

    /// <summary>
    /// FormContent wins when both are set, and ChildContent is then not rendered.
    /// </summary>
    private RenderFragment MainContent => FormContent ?? ChildContent;

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this reads as SaveEnabled or (touch not ignored and
    /// form touched), with SaveDisabled and IsLoading vetoing everything. Example: SaveEnabled
    /// false, IgnoreFormTouch false, IsTouched true, and neither disabled nor loading gives true.
    /// Setting IgnoreFormTouch to true makes it false unless SaveEnabled is true. When SaveEnabled
    /// is true, the operand reading _form is not evaluated.
    /// </summary>
    public bool CanSave => !SaveDisabled && (SaveEnabled
        || !IgnoreFormTouch && _form.IsTouched) && !IsLoading;

    /// <summary>
    /// InvokeAsync runs StateHasChanged on the component's dispatcher, whichever context MudForm
    /// raises its change events from.
    /// </summary>
    Task ButtonStateChanged() => InvokeAsync(StateHasChanged);

    [Inject]
    MudBlazor.ISnackbar Snackbar { get; set; }

    /// <summary>
    /// Returns false without raising OnSave when validation fails. Otherwise it awaits OnSave,
    /// re-renders so the buttons reflect the state left by the handler, and returns true.
    /// </summary>
    public async Task<bool> Save()
    {
        if (!await Validate()) return false;

        await OnSave.InvokeAsync();
        await InvokeAsync(StateHasChanged);
        return true;
    }

    /// <summary>
    /// Holds fields registered through Add; MudForm's own validation covers only the inputs it
    /// tracks itself.
    /// </summary>
    private readonly List<IOpFormField> _formFields = new();

    /// <summary>
    /// Calls Validate on the mudform, then on each inner IOpFormField
    /// </summary>
    public async Task<bool> Validate()
    {
        // Awaiting MudForm.Validate first refreshes _form.IsValid, which the return statement
        // reads.
        await _form.Validate();
        var fieldsValid = true;
        foreach (var field in _formFields)
        {
            // step is awaited before the AND, so every registered field validates even after an
            // earlier one has failed.
            var currentValid = fieldsValid;
            var step = await field.Validate();
            fieldsValid = currentValid && step;
        }
        return _form.IsValid && fieldsValid;
    }

    public void Add(IOpFormField formField)
    {
        _formFields.Add(formField);
    }
    public void Remove(IOpFormField formField)
    {
        _formFields.Remove(formField);
    }
}
