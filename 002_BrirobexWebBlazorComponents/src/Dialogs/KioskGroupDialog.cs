/*
 * Asks at the kiosk how many other visitors are in the group, using a numeric text box inside a
 * BaseIconDialog with Cancel and OK actions. Every edit goes through InputChanged, which keeps the
 * shown text in _rawInput, the last accepted number in _inputValue, and whether OK is enabled in
 * _isValid. Confirm runs from OK, or from Enter when the input is valid; it sends _inputValue as
 * an int through NumOfOtherVisitorsChanged and then runs the inherited yes action. The Enter path
 * first waits for the blur helper that is set up after the first render. Opening the dialog
 * reloads these fields from NumOfOtherVisitors.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using MudBlazor;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class KioskGroupDialog : ConfirmationDialog
{
    [Inject]
    IJSRuntime Js { get; set; }

    [Parameter]
    public int NumOfOtherVisitors { get; set; }

    [Parameter]
    public EventCallback<int> NumOfOtherVisitorsChanged { get; set; }

    /// <summary>
    /// Starts false, so OK stays disabled until an input change has been validated; opening with a
    /// previous count shown counts as validated.
    /// </summary>
    private bool _isValid;
    private string _rawInput = "";
    private string _inputValue = "0";
    private BlurElementWrapper _blurElement;
    /// <summary>
    /// Completed once, after the first render has set up _blurElement. FormKeyPressed awaits it, so
    /// an Enter pressed before that point waits instead of using an unset wrapper.
    /// </summary>
    private TaskCompletionSource _blurElementInitialized = new TaskCompletionSource();

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseIconDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        // Visibility changes go through VisibilityChanged rather than straight to the parent, so
        // the input state can be reset on opening.
        builder.AddComponentParameter(2, "IsVisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, VisibilityChanged));
        builder.AddComponentParameter(3, "Icon", "icon-users-plus");
        builder.AddComponentParameter(4, "Style", "max-width: 400px;");
        builder.AddComponentParameter(5, "Heading", Resource.OtherVisitorsPrompt);
        builder.AddComponentParameter(6, "DisableBackdropClick", true);
        builder.AddComponentParameter(7, "ContentId", "group-popup");
        builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudBlazor.MudForm>(9);
            // Key presses anywhere in the form, including the input, reach FormKeyPressed.
            __builder2.AddComponentParameter(10, "onkeydown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, FormKeyPressed));
            __builder2.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<BrirobexInput<string>>(12);
                // Five characters cap an accepted entry at 99999. This keeps the Convert.ToInt32
                // in Confirm in range, even though InputChanged accepts the full UInt32 range.
                __builder3.AddComponentParameter(13, nameof(BrirobexInput<string>.MaxLength), 5);
                __builder3.AddComponentParameter(14, nameof(BrirobexInput<string>.Immediate), true);
                __builder3.AddComponentParameter(15, nameof(BrirobexInput<string>.InputMode), MudBlazor.InputMode.numeric);
                __builder3.AddComponentParameter(16, nameof(BrirobexInput<string>.Value), _rawInput);
                __builder3.AddComponentParameter(17, nameof(BrirobexInput<string>.ValueChanged), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, InputChanged));
                __builder3.AddComponentParameter(18, nameof(BrirobexInput<string>.Validation), CommonValidators.OptionalNumber());
                __builder3.AddComponentParameter(19, nameof(BrirobexInput<string>.OnFocusElementId), "group-popup");
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        builder.AddAttribute(20, "Actions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<BrirobexButton>(21);
            __builder2.AddComponentParameter(22, nameof(BrirobexButton.Type), ButtonType.Tertiary);
            __builder2.AddComponentParameter(23, nameof(BrirobexButton.OnClick), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnNoAction));
            __builder2.AddComponentParameter(24, nameof(BrirobexButton.FullWidth), true);
            __builder2.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(26, Resource.Cancel);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(27, "\r\n        ");
            __builder2.OpenComponent<BrirobexButton>(28);
            __builder2.AddComponentParameter(29, nameof(BrirobexButton.Type), ButtonType.Primary);
            __builder2.AddComponentParameter(30, nameof(BrirobexButton.OnClick), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Confirm));
            __builder2.AddComponentParameter(31, nameof(BrirobexButton.FullWidth), true);
            // OK follows _isValid, which InputChanged and VisibilityChanged keep up to date.
            __builder2.AddComponentParameter(32, nameof(BrirobexButton.Disabled), !_isValid);
            __builder2.AddAttribute(33, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(34, Resource.Ok);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        builder.CloseComponent();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _blurElement = new BlurElementWrapper(Js);
            await _blurElement.Init();
            // TrySetResult is used so that completing the source never throws if it has already
            // been completed.
            _blurElementInitialized.TrySetResult();
        }
    }

    private async Task FormKeyPressed(Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
    {
        bool enterKey = e.Key switch
        {
            "Enter" => true,
            "NumpadEnter" => true,
            _ => false
        };

        // Enter is ignored while the text is invalid, which matches the disabled OK button.
        if (enterKey && _isValid)
        {
            await _blurElementInitialized.Task;
            // Removes focus from the element with the mud-input-root class before the count is
            // confirmed.
            await _blurElement.BlurElementByClassName("mud-input-root");
            await Confirm();
        }
    }

    private async Task VisibilityChanged(bool isVisible)
    {
        // On opening, a previous count above zero is shown for editing; zero shows as an empty
        // box. _isValid follows the shown value, so an empty box keeps OK disabled as on the
        // first opening.
        if (isVisible)
        {
            _rawInput = NumOfOtherVisitors > 0 ? NumOfOtherVisitors.ToString() : "";
            // The parsed value matches the shown count, so confirming without editing sends it.
            _inputValue = NumOfOtherVisitors > 0 ? NumOfOtherVisitors.ToString() : "0";
            _isValid = NumOfOtherVisitors > 0;
        }
        await IsVisibleChanged(isVisible);
    }

    private void InputChanged(string newValue)
    {
        _rawInput = newValue;

        // An empty or whitespace-only box counts as zero visitors and is valid, so clearing a
        // shown count and pressing OK sends 0.
        if (string.IsNullOrWhiteSpace(newValue))
        {
            _inputValue = "0";
            _isValid = true;
            return;
        }

        try
        {
            // Used only to check the text. For example, "12" passes and is stored as typed, while
            // "-3" throws an overflow error and "abc" throws a format error, both caught below.
            Convert.ToUInt32(newValue);
            _inputValue = newValue;
            _isValid = true;
        }
        catch (Exception)
        {
            // _inputValue keeps the last accepted number, but OK and Enter are blocked, so that
            // number is not sent while the shown text is invalid.
            _isValid = false;
        }
    }

    private async Task Confirm()
    {
        // The count is sent before the inherited yes action runs, so the parent already holds the
        // new value by then. A blank box that was never edited after a zero count sends 0.
        await NumOfOtherVisitorsChanged.InvokeAsync(Convert.ToInt32(_inputValue));
        await OnYesAction();
    }
}
