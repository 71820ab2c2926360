/*
 * Renders a password input with a show/hide toggle and a strength message, and reports to the
 * parent both the text and whether the injected IPasswordValidator accepts it, through
 * ValueChanged and IsValidChanged. Each change goes through OnValueChanged, which forwards the
 * text and then runs one of two validators chosen by SimpleIsCoolMode. The same validator is also
 * handed to the input as its Validation function. Both validators map the PasswordStrength result
 * onto shared fields for colour and feedback text, and the full one also sets a percentage;
 * BuildRenderTree reads these fields on the next render. Full mode shows a progress bar and the
 * localized description of each result, while simple mode shows only a hint or an error and treats
 * every result from Ok upward as valid.
 */
using BriroBex.Portable.Common.Utils;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Inputs;

public class PasswordField : ComponentBase
{
    /// <summary>
    /// Flipped by the adornment click; it drives both the input type and the eye icon, so the two
    /// always agree.
    /// </summary>
    private bool _passwordIsVisible;
    /// <summary>
    /// Only Validate writes this, as 0, 100/3, 200/3 or 100; in simple mode it stays 0.
    /// </summary>
    private double _strengthAsPercent;
    private FontColor _strengthColor;
    /// <summary>
    /// Text shown under the input; OnInitialized sets it first and each validation run replaces it.
    /// </summary>
    private string _strengthFeedback;

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public bool IsValid { get; set; }

    [Parameter]
    public EventCallback<bool> IsValidChanged { get; set; }

    [Parameter]
    public string Label { get; set; } = Resource.Password;

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public bool AutoFocus { get; set; }

    [Parameter]
    public bool OnlyValidateIfDirty { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Inject]
    private IPasswordValidator PasswordValidator { get; set; }

    /// <summary>
    /// When true, which is the default, SimpleValidate is used and the bar never renders; when
    /// false, Validate and the progress bar are used.
    /// </summary>
    [Parameter]
    public bool SimpleIsCoolMode { get; set; } = true;

    private InputType PasswordInputType =>
        _passwordIsVisible ? InputType.Text : InputType.Password;

    private string PasswordViewToggleIcon =>
        _passwordIsVisible ? "icon-eye" : "icon-eye-off";

    /// <summary>
    /// Turns the strength colour into a MudBlazor colour for the bar; any FontColor other than the
    /// three listed gives Color.Default.
    /// </summary>
    private Color LineColor =>
        _strengthColor switch
        {
            FontColor.Error => Color.Error,
            FontColor.Warning => Color.Warning,
            FontColor.Success => Color.Success,
            _ => Color.Default,
        };

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex flex-column gap-2");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "d-flex align-center");
        __builder.OpenComponent<BrirobexInput<string>>(4);
        __builder.AddComponentParameter(5, "Value", Value);
        // Changes go through OnValueChanged rather than straight to ValueChanged, so validation
        // runs on every change.
        __builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, OnValueChanged));
        __builder.AddComponentParameter(7, "Label", Label);
        __builder.AddComponentParameter(8, "Placeholder", Placeholder);
        __builder.AddComponentParameter(9, "InputType", PasswordInputType);
        __builder.AddComponentParameter(10, "Validation", GetValidationMethod());
        __builder.AddComponentParameter(11, "AutoFocus", AutoFocus);
        __builder.AddComponentParameter(12, "Immediate", true);
        __builder.AddComponentParameter(13, "Adornment", Adornment.End);
        __builder.AddComponentParameter(14, "Required", true);
        __builder.AddComponentParameter(15, "FullWidth", true);
        __builder.AddComponentParameter(16, "Icon", PasswordViewToggleIcon);
        __builder.AddComponentParameter(17, "OnAdornmentClick", EventCallback.Factory.Create(this, TogglePasswordView));
        __builder.AddComponentParameter(18, "DebounceInterval", 200);
        __builder.AddComponentParameter(19, "ShowValidation", false);
        __builder.AddComponentParameter(20, "OnlyValidateIfDirty", OnlyValidateIfDirty);
        __builder.AddComponentParameter(21, "Disabled", Disabled);
        __builder.AddComponentParameter(22, "name", "password");
        __builder.CloseComponent();
        __builder.CloseElement();
        // The bar is left out in simple mode and whenever the percentage is 0, which in full mode
        // covers Invalid and TooShort. Sequence numbers 23 to 25 are fixed either way, so the
        // renderer can still match the text component that follows.
        if (!SimpleIsCoolMode && _strengthAsPercent > 0)
        {
            __builder.OpenComponent<MudProgressLinear>(23);
            __builder.AddComponentParameter(24, "Value", _strengthAsPercent);
            __builder.AddComponentParameter(25, "Color", LineColor);
            __builder.CloseComponent();
        }
        __builder.OpenComponent<BrirobexText>(26);
        __builder.AddComponentParameter(27, "Weight", FontWeight.Normal);
        __builder.AddComponentParameter(28, "Color", (FontColor?)_strengthColor);
        __builder.AddAttribute(29, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddContent(30, _strengthFeedback);
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    private Func<string, bool> GetValidationMethod()
    {
        // Returns a method group as Func<string, bool>, making the same choice OnValueChanged
        // makes, so the input's own validation and the change handler use one rule.
        return SimpleIsCoolMode ? SimpleValidate : Validate;
    }

    private void TogglePasswordView()
    {
        _passwordIsVisible = !_passwordIsVisible;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Simple mode shows the hint before anything is typed; full mode starts with no text.
        _strengthFeedback = SimpleIsCoolMode ? Resource.SetPasswordHint : string.Empty;
    }

    private void OnValueChanged(string password)
    {
        // The callback is started without being awaited, so validation below runs without waiting
        // for the parent's handler.
        ValueChanged.InvokeAsync(password);
        // Assigning the parameter changes only this instance's value; the parent learns the result
        // through IsValidChanged, which is invoked inside the validator.
        IsValid = SimpleIsCoolMode ? SimpleValidate(password) : Validate(password);
    }

    private bool Validate(string password)
    {
        PasswordStrength result = PasswordValidator.Validate(password);
        _strengthFeedback = result.GetLocalizedDescription();
        bool isValid = false;
        // Example: NoNumber gives 33.33% with an error colour and is invalid, while Good gives
        // 66.67% with a warning colour yet counts as valid.
        switch (result)
        {
            case PasswordStrength.Invalid:
            case PasswordStrength.TooShort:
                _strengthAsPercent = 0;
                _strengthColor = FontColor.Error;
                break;
            case PasswordStrength.NoUpper:
            case PasswordStrength.NoLower:
            case PasswordStrength.NoNumber:
            case PasswordStrength.NoSpecial:
                _strengthAsPercent = 100d / 3;
                _strengthColor = FontColor.Error;
                break;
            case PasswordStrength.Ok:
            case PasswordStrength.Good:
            case PasswordStrength.High:
                _strengthAsPercent = 200d / 3;
                _strengthColor = FontColor.Warning;
                isValid = true;
                break;
            case PasswordStrength.Best:
            case PasswordStrength.Perfect:
                _strengthAsPercent = 100;
                _strengthColor = FontColor.Success;
                isValid = true;
                break;
            // Any PasswordStrength value not listed throws, so a new enum member needs a case here
            // and in SimpleValidate.
            default:
                throw new ArgumentOutOfRangeException();
        }
        // The parent is notified on every run, not only when validity changes.
        IsValidChanged.InvokeAsync(isValid);
        return isValid;
    }

    private bool SimpleValidate(string password)
    {
        PasswordStrength result = PasswordValidator.Validate(password);
        bool isValid = false;

        // Unlike Validate, this uses a generic hint for Invalid and a generic error for TooShort.
        // It shows the localized description only for a missing character class, and the text is
        // empty once the password is valid.
        switch (result)
        {
            case PasswordStrength.Invalid:
                _strengthColor = FontColor.Error;
                _strengthFeedback = Resource.SetPasswordHint;
                break;
            case PasswordStrength.TooShort:
                _strengthColor = FontColor.Error;
                _strengthFeedback = Resource.GenericSetPasswordError;
                break;
            case PasswordStrength.NoUpper:
            case PasswordStrength.NoLower:
            case PasswordStrength.NoNumber:
            case PasswordStrength.NoSpecial:
                _strengthColor = FontColor.Error;
                _strengthFeedback = result.GetLocalizedDescription();
                break;
            case PasswordStrength.Ok:
            case PasswordStrength.Good:
            case PasswordStrength.High:
            case PasswordStrength.Best:
            case PasswordStrength.Perfect:
                _strengthFeedback = string.Empty;
                _strengthColor = FontColor.Success;
                isValid = true;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        IsValidChanged.InvokeAsync(isValid);
        return isValid;
    }
}
