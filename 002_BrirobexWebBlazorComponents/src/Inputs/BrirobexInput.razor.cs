/*
 * Wraps a MudBlazor text field in a labelled container that renders its own error and hint
 * paragraphs, and adds optional value debouncing and delayed display of validation errors. Typed
 * input goes from the inner field to SetValue, which either forwards it at once or waits
 * DebounceInterval and forwards it only if no newer input arrived, then validates. When a
 * cascading form is present, the component registers with it on initialization and removes itself
 * on dispose, so the form can call Validate, FocusAsync and ForceShowValidation. Touch and blur
 * events reach the page scroll interop wrapper only when OnFocusElementId is set, and only after
 * initialization has created that wrapper.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class BrirobexInput<T> : ComponentBase, IOpFormField, IDisposable
    {
        [Inject]
        private IJSRuntime Js { get; set; } = null!;

        /// <summary>
        /// Unique per instance; it is the label's for target, is written into the inner input's
        /// attributes by OtherAttributes, and is what GetElementId returns.
        /// </summary>
        private readonly string _fieldId = $"input-{Guid.NewGuid()}";
        /// <summary>
        /// _displayedValue is what the inner field shows and changes on every keystroke; _value is
        /// the last value committed through the setter or a finished debounce. SetValue compares
        /// against _displayedValue to tell whether newer input arrived during its delay.
        /// </summary>
        private T _displayedValue = default!;
        private T _value = default!;
        private MudTextField<T>? _mudTextFieldRef;
        private bool _required;
        /// <summary>
        /// False only while a validation delay in SetValue is running, which hides the error
        /// paragraph; it starts true so errors can show at once when no delay is configured.
        /// </summary>
        private bool _validationDebounceElapsed = true;
        private string _containerId = Guid.NewGuid().ToString();
        /// <summary>
        /// Completed at the end of OnInitializedAsync. The focus handlers await it so _pageScroll
        /// is created and initialized before they use it, even if a touch or blur arrives earlier.
        /// </summary>
        private readonly TaskCompletionSource _inputLoadedTask = new();
        private PageScrollInteropWrapper _pageScroll = null!;
        
        [Parameter] public T Value
        {
            get => _value;
            set
            {
                // Equal values are ignored so a parent passing back the committed value does not
                // overwrite text typed mid-debounce, e.g. _value "ab" with "abc" displayed, and
                // the parent re-renders with "ab": the displayed "abc" stays.
                if (ValueEquals(value, _value))
                    return;

                _displayedValue = value;
                _value = value;
            }
        }
        
        [Parameter] public EventCallback<T> ValueChanged { get; set; }
        [Parameter] public string Label { get; set; } = null!;
        [Parameter] public string Placeholder { get; set; } = null!;
        [Parameter] public string Hint { get; set; } = null!;
        [Parameter] public bool ShowMaxLengthHint { get; set; }
        [Parameter] public InputMode InputMode { get; set; } = InputMode.text;

        [Parameter] public bool Required { get; set; }
        [Parameter] public bool AppendOptionalOnNotRequired { get; set; }
        [Parameter] public bool ShowValidation { get; set; } = true;
        [Parameter] public bool Immediate { get; set; }
        [Parameter] public bool FullWidth { get; set; }
        [Parameter] public string Style { get; set; } = null!;
        [Parameter] public string Class { get; set; } = null!;
        [Parameter] public bool Clearable { get; set; }

        [Parameter] public string Icon { get; set; } = null!;
        [Parameter] public int DebounceInterval { get; set; }

        [Parameter] public EventCallback<T> OnDebounceIntervalElapsed { get; set; }

        [Parameter] public int ValidationDebounceInterval { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public int MaxLength { get; set; } = 524288;
        [Parameter] public int Lines { get; set; } = 1;
        [Parameter] public InputType InputType { get; set; }
        [Parameter] public string InputStyle { get; set; } = null!;
        [Parameter] public RenderFragment StartContent { get; set; } = null!;
        [Parameter] public object Validation { get; set; } = null!;
        [Parameter] public bool AutoFocus { get; set; }
        [Parameter] public EventCallback OnAdornmentClick { get; set; }
        [Parameter] public Adornment Adornment { get; set; } = Adornment.Start;
        [Parameter] public bool OnlyValidateIfDirty { get; set; }

        /// <summary>
        /// Sets the HTML id of element to be focused when the field is focused.
        /// </summary>
        [Parameter] public string OnFocusElementId { get; set; } = null!;

        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> UserAttributes { get; set; } = new();
        [Parameter] public string Pattern { get; set; } = null!;
        [Parameter] public bool Curved { get; set; }

        [CascadingParameter] public IOpForm? Form { get; set; }

        public bool HasErrors => _mudTextFieldRef?.HasErrors ?? false;
        /// <summary>
        /// While debouncing, the inner field is made immediate so every keystroke reaches SetValue
        /// and this component applies the delay itself.
        /// </summary>
        private bool IsMudInputImmediate => DebounceInterval > 0 || Immediate;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", DerivedClass);
            builder.AddAttribute(2, "style", Style);
            // A touch anywhere in the outer container runs OnFocused, which asks the page scroll
            // wrapper to focus OnFocusElementId.
            builder.AddAttribute(3, "ontouchstart", EventCallback.Factory.Create<TouchEventArgs>(this, OnFocused));

            if (!string.IsNullOrWhiteSpace(Label))
            {
                builder.OpenElement(4, "label");
                builder.AddAttribute(5, "for", _fieldId);
                builder.AddAttribute(6, "class", "input-label body-1");

                builder.OpenElement(7, "span");
                builder.AddContent(8, Label);
                builder.CloseElement();

                builder.OpenElement(9, "span");
                // The optional marker appears only for fields that are not required and have
                // AppendOptionalOnNotRequired set; otherwise the span is empty.
                builder.AddContent(10, AppendOptionalOnNotRequired && !Required ? Resource.OptionalInBrackets : "");
                builder.CloseElement();

                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "class", "input-label-star");
                builder.AddContent(13, Required ? "*" : string.Empty);
                builder.CloseElement();

                builder.CloseElement();
            }

            var containerClass = new CssBuilder("brirobex-input")
                .AddClass("has-start-content", StartContent != null)
                .AddClass("brirobex-input-curved", Curved)
                .Build();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "id", _containerId);
            builder.AddAttribute(16, "class", containerClass);
            builder.AddAttribute(17, "style", InputStyle);
            builder.AddContent(18, StartContent);

            builder.OpenComponent<MudTextField<T>>(19);
            builder.AddAttribute(20, "Class", "input-text-field");
            builder.AddAttribute(21, "Variant", Variant.Outlined);
            builder.AddAttribute(22, "Immediate", IsMudInputImmediate);
            builder.AddAttribute(23, "Placeholder", Placeholder);
            builder.AddAttribute(24, "Value", _displayedValue);
            // Changes go to SetValue instead of straight to ValueChanged, so debouncing and
            // delayed validation can happen before the parent is told.
            builder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<T>(this, SetValue));
            builder.AddAttribute(26, "Required", Required);
            builder.AddAttribute(27, "Disabled", Disabled);
            builder.AddAttribute(28, "IconSize", Size.Small);
            builder.AddAttribute(29, "AdornmentIcon", Icon);
            // The adornment is shown only when an icon is given; otherwise it is forced to none.
            builder.AddAttribute(30, "Adornment", string.IsNullOrWhiteSpace(Icon) ? Adornment.None : Adornment);
            builder.AddAttribute(31, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
            builder.AddAttribute(32, "Clearable", Clearable);
            builder.AddAttribute(33, "Validation", Validation);
            builder.AddAttribute(34, "InputType", InputType);
            builder.AddAttribute(35, "InputMode", InputMode);
            builder.AddAttribute(36, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurCallback));
            builder.AddAttribute(37, "MaxLength", MaxLength);
            builder.AddAttribute(38, "Lines", Lines);
            builder.AddAttribute(39, "UserAttributes", OtherAttributes());
            builder.AddAttribute(40, "AutoFocus", AutoFocus);
            builder.AddAttribute(41, "OnlyValidateIfDirty", OnlyValidateIfDirty);
            builder.AddAttribute(42, "Pattern", Pattern);
            // The reference is captured only after the first render, so until then HasErrors is
            // false, Validate returns true without validating, and FocusAsync does nothing.
            builder.AddComponentReferenceCapture(43, reference => _mudTextFieldRef = (MudTextField<T>)reference);
            builder.CloseComponent();

            builder.CloseElement();

            // Errors are drawn here from the inner field's ErrorText, and only when no validation
            // delay is pending and ShowValidation is on.
            if (_validationDebounceElapsed && ShowValidation && HasErrors)
            {
                builder.OpenElement(44, "p");
                builder.AddAttribute(45, "class", "input-error body-2");
                builder.AddContent(46, _mudTextFieldRef!.ErrorText);
                builder.CloseElement();
            }

            if (ShowMaxLengthHint || !string.IsNullOrWhiteSpace(Hint))
            {
                builder.OpenElement(47, "p");
                builder.AddAttribute(48, "class", "input-hint body-2");
                // ShowMaxLengthHint takes precedence over Hint; with MaxLength 200 the text is
                // "Max 200 characters".
                builder.AddContent(49, ShowMaxLengthHint ? $"Max {MaxLength} characters" : Hint);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registering lets the cascading form reach this field for validation and focus;
            // Dispose removes it again.
            Form?.Add(this);

            _pageScroll = new PageScrollInteropWrapper(Js);
            await _pageScroll.Init();

            _inputLoadedTask.TrySetResult();
        }

        protected override void OnParametersSet()
        {
            // _required holds the previous Required value, so this runs only when Required goes
            // from true to false. The inner field's Required is cleared and the field revalidated
            // so a stale required error disappears.
            if (_required && !Required && _mudTextFieldRef != null)
            {
                _mudTextFieldRef.Required = false;
                _mudTextFieldRef.Validate();
            }

            _required = Required;
        }

        public void Dispose()
        {
            Form?.Remove(this);
        }

        /// <summary>
        /// Returns true when the inner field reports no errors after validating.
        /// </summary>
        public async Task<bool> Validate()
        {
            if (_mudTextFieldRef != null)
                await _mudTextFieldRef.Validate();

            return !HasErrors;
        }

        public string GetElementId()
        {
            return _fieldId;
        }

        /// <summary>
        /// Mud Components bool for showing errors. Set to true if form has been submitted in order to show all errors after form submission
        /// </summary>
        public void ForceShowValidation()
        {
            // Lets the error paragraph show on the next render even while a validation delay from
            // SetValue is pending.
            _validationDebounceElapsed = true;
        }

        public async Task FocusAsync()
        {
            if (_mudTextFieldRef != null)
                await _mudTextFieldRef.FocusAsync();
        }

        private async Task SetValue(T value)
        {
            _displayedValue = value;

            // Without debouncing, the parent is told at once. With ValidationDebounceInterval 500,
            // errors stay hidden for 500 ms after a change, then the field validates and the flag
            // is restored.
            if (DebounceInterval <= 0)
            {
                await ValueChanged.InvokeAsync(value);

                if (ValidationDebounceInterval > 0)
                {
                    _validationDebounceElapsed = false;
                    await Task.Delay(ValidationDebounceInterval);
                    await Validate();
                    _validationDebounceElapsed = true;
                }

                return;
            }

            // Debounce path, e.g. DebounceInterval 300: "a" is typed, then "ab" 100 ms later. The
            // call for "a" wakes at 300 ms, sees "ab" displayed and returns; the call for "ab"
            // wakes at 400 ms and commits it.
            await Task.Delay(DebounceInterval);

            if (!ValueEquals(value, _displayedValue))
                return;

            // Committing to _value first makes the Value setter ignore the parent echoing this
            // same value back.
            _value = value;
            await ValueChanged.InvokeAsync(value);

            if (OnDebounceIntervalElapsed.HasDelegate)
                await OnDebounceIntervalElapsed.InvokeAsync(value);

            await Validate();
        }

        private bool ValueEquals(T value1, T value2)
        {
            // Uses the default equality comparer, so strings compare by content and reference
            // types without an equality override compare by reference.
            return EqualityComparer<T>.Default.Equals(value1, value2);
        }

        private Dictionary<string, object> OtherAttributes()
        {
            // The id is written into UserAttributes on every render, replacing any id the caller
            // passed, so the label's for always matches the input.
            UserAttributes["id"] = _fieldId;
            return UserAttributes;
        }

        private string DerivedClass => new CssBuilder("d-flex flex-column")
            .AddClass(Class)
            .AddClass("w100", FullWidth)
            .Build();

        private async Task OnBlurCallback(FocusEventArgs obj)
        {
            // Re-rendering on blur lets the error paragraph reflect validation state the inner
            // field computed on blur.
            await InvokeAsync(StateHasChanged);
            await OnUnfocus();
        }

        private async Task OnFocused()
        {
            // Without a target element id, focus handling is skipped entirely.
            if (string.IsNullOrWhiteSpace(OnFocusElementId))
                return;

            await _inputLoadedTask.Task;
            await _pageScroll.FocusElement(OnFocusElementId);
        }

        private async Task OnUnfocus()
        {
            if (string.IsNullOrWhiteSpace(OnFocusElementId))
                return;

            await _inputLoadedTask.Task;
            await _pageScroll.UnFocus();
        }
    }
}
