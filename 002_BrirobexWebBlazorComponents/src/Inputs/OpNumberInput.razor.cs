/*
 * A generic number field for int or float, nullable or not, that registers with a cascading form
 * for validation. Typed text is stored raw, then parsed with the invariant culture into _value,
 * and ValueChanged is raised only when validation passes, apart from the empty-input case when
 * ReturnNullable is set. SetParametersAsync records whether Min or Max were ever passed, so
 * OnInitializedAsync can set the missing bound to the type's full range. OnParametersSet copies
 * Value back in only when it differs from the value held internally.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Forms;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class OpNumberInput<T> : ComponentBase, IOpFormField, IDisposable
    {
        private T _value;
        private string _stringValue;
        /// <summary>
        /// Holds the last input value or synced Value; while it is null, OnParametersSet always
        /// copies Value in.
        /// </summary>
        private object _rawValue;
        /// <summary>
        /// Set with the |= operator, so once Min has appeared in any parameter set this stays true
        /// even if later sets leave it out.
        /// </summary>
        private bool _minSet;
        private bool _maxSet;

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // TryGetValue only checks that the parameter is present; the value is discarded
            // because the base call assigns it.
            _minSet |= parameters.TryGetValue<T>(nameof(Min), out _);
            _maxSet |= parameters.TryGetValue<T>(nameof(Max), out _);
            return base.SetParametersAsync(parameters);
        }

        /// <summary>
        /// Each instance gets a new GUID by default, so the label's for attribute matches the
        /// input's id without the caller supplying one.
        /// </summary>
        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public T Value { get; set; }
        [Parameter] public EventCallback<T> ValueChanged { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public string Hint { get; set; }
        [Parameter] public T Min { get; set; }
        [Parameter] public T Max { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool Required { get; set; }
        [Parameter] public bool ReturnNullable { get; set; }
        [Parameter] public string ErrorText { get; set; }
        [Parameter] public EventCallback<string> ErrorTextChanged { get; set; }
        [Parameter] public bool ErrorTextVisible { get; set; } = true;
        [Parameter] public string Class { get; set; }
        [Parameter] public string Style { get; set; }
        [CascadingParameter] public IOpForm Form { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "op-number-input");
            builder.OpenComponent<OpInputGroup>(2);
            builder.AddComponentParameter(3, "InputId", Id);
            builder.AddComponentParameter(4, "Label", Label);
            builder.AddComponentParameter(5, "Hint", Hint);
            builder.AddComponentParameter(6, "Required", Required);
            // Hiding the message with ErrorTextVisible does not clear the invalid styling, because
            // the slot reads ErrorText directly.
            builder.AddComponentParameter(7, "ErrorText", ErrorTextVisible ? ErrorText : null);
            builder.AddComponentParameter(8, "Class", Class);
            builder.AddComponentParameter(9, "Style", Style);
            builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(groupBuilder =>
            {
                groupBuilder.OpenComponent<OpInputSlot>(11);
                groupBuilder.AddComponentParameter(12, "Invalid", !string.IsNullOrWhiteSpace(ErrorText));
                groupBuilder.AddComponentParameter(13, "Disabled", Disabled);
                groupBuilder.AddComponentParameter(14, "ChildContent", (RenderFragment)(slotBuilder =>
                {
                    slotBuilder.OpenElement(15, "input");
                    slotBuilder.AddAttribute(16, "id", Id);
                    slotBuilder.AddAttribute(17, "class", "op-number-input-html-slot");
                    slotBuilder.AddAttribute(18, "type", "number");
                    slotBuilder.AddAttribute(19, "min", (object)Min);
                    slotBuilder.AddAttribute(20, "max", (object)Max);
                    // The box shows _stringValue rather than Value, so text that has not parsed
                    // stays on screen as typed.
                    slotBuilder.AddAttribute(21, "value", _stringValue);
                    slotBuilder.AddAttribute(22, "placeholder", Placeholder);
                    // Validation runs again when the field loses focus.
                    slotBuilder.AddAttribute(23, "onblur", new Func<Task<bool>>(Validate));
                    slotBuilder.AddAttribute(24, "disabled", Disabled);
                    // OnInput runs on every input event, not only on commit.
                    slotBuilder.AddAttribute(25, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
                    slotBuilder.CloseElement();
                }));
                groupBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registers with the enclosing form, and Dispose removes it again.
            Form?.Add(this);

            // Min and Max default to the type's full range on init. Any Min or Max the
            // caller passed is kept.
            if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
            {
                if (!_maxSet) Max = (T)(object)int.MaxValue;
                if (!_minSet) Min = (T)(object)int.MinValue;
            }
            else if (typeof(T) == typeof(float) || typeof(T) == typeof(float?))
            {
                if (!_maxSet) Max = (T)(object)float.MaxValue;
                if (!_minSet) Min = (T)(object)float.MinValue;
            }
            else
            {
                // Only int and float, or their nullable forms, are accepted; any other T fails
                // here at initialisation.
                throw new ArgumentException("Not a valid type");
            }
        }

        protected override void OnParametersSet()
        {
            // When the parent passes back the same value this component just raised, _value
            // already equals Value and the typed text is left alone.
            if (_rawValue == null || (_value == null && Value != null) || (_value != null && !_value.Equals(Value)))
            {
                _value = Value;
                _rawValue = _value;
                _stringValue = _value?.ToString();

                // Validates again only if an error is already showing, so a new value can clear it
                // without flagging fields the user has not touched.
                if (!string.IsNullOrWhiteSpace(ErrorText)) Validate();
            }
        }

        public Task<bool> Validate()
        {
            // Stores the message locally and reports it through ErrorTextChanged for two-way
            // binding; that callback is not awaited.
            ErrorText = GetValidationErrors();
            ErrorTextChanged.InvokeAsync(ErrorText);
            return Task.FromResult(string.IsNullOrWhiteSpace(ErrorText));
        }

        public void Dispose() => Form?.Remove(this);
        public string GetElementId() => Id;

        private string GetValidationErrors()
        {
            // A disabled field never reports an error.
            if (Disabled) return null;
            if (Required && (_value == null || _rawValue == null)) return Resource.Required;

            // A parse failure gets a message that depends on the type, with Min and Max filled in
            // as the allowed range.
            if (!BindConverter.TryConvertTo(_stringValue, CultureInfo.InvariantCulture, out T _))
            {
                if (typeof(T) == typeof(int) || typeof(T) == typeof(int?)) return string.Format(Resource.MustBeAWholeNumberBetweenXAndY, Min, Max);
                if (typeof(T) == typeof(float) || typeof(T) == typeof(float?)) return string.Format(Resource.MustBeADecimalNumberBetweenXAndY, Min, Max);
            }

            // Compares the last parsed _value, so with Min 1 and _value 0, Compare returns -1 and
            // the message quotes 1.
            if (_value != null && Min != null && Compare(_value, Min) < 0) return string.Format(Resource.MustBeAtLeastX, Min);
            if (_value != null && Max != null && Compare(_value, Max) > 0) return string.Format(Resource.MustBeLessThanX, Max);

            return null;
        }

        private async Task OnInput(ChangeEventArgs args)
        {
            _rawValue = args.Value;
            _stringValue = _rawValue?.ToString();

            // When parsing fails, _value keeps its previous number; Validate then reports the
            // parse error and ValueChanged is not raised.
            if (BindConverter.TryConvertTo(_stringValue, CultureInfo.InvariantCulture, out T result))
            {
                _value = result;
            }

            // When ReturnNullable is set, clearing the box sends default to the parent at once
            // (null for int?, 0 for int); if validation then passes, default is sent a second
            // time.
            if (string.IsNullOrWhiteSpace(_stringValue) && ReturnNullable)
            {
                _value = default;
                await ValueChanged.InvokeAsync(default);
            }

            if (await Validate()) await ValueChanged.InvokeAsync(_value);
        }

        /// <summary>
        /// Null sorts before any non-null value. Otherwise the comparison uses a's IComparable, or
        /// b's with the sign flipped.
        /// </summary>
        private int Compare(object a, object b)
        {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            if (a is IComparable comparableA) return comparableA.CompareTo(b);
            if (b is IComparable comparableB) return -comparableB.CompareTo(a);

            throw new ArgumentException("Types cant be compared");
        }
    }
}
