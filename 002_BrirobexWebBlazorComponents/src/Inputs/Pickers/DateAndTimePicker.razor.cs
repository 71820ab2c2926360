/*
 * Combines a date picker and a time picker into one field whose bound value is a UTC DateTime,
 * while both pickers show and edit local date and time. Edits from either picker go through the
 * DateLocal or TimeLocal setters, which raise DateTimeUtcChanged and revalidate. The field
 * registers with a cascading form so the form can call Validate, and it unregisters on Dispose.
 * Closing one picker with the other half still empty opens the other picker. Both pickers and the
 * message under them read the one shared _error string.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers
{
    public class DateAndTimePicker : ComponentBase, IOpFormField, IDisposable
    {
        [Inject]
        private IJSRuntime Js { get; set; }

        /// <summary>
        /// Unique per instance; the label's for attribute and the id passed to the pickers through
        /// OtherAttributes both use it.
        /// </summary>
        private readonly string _fieldId = $"input-{Guid.NewGuid()}";
        private readonly TaskCompletionSource _inputLoadedTask = new();

        /// <summary>
        /// Empty or whitespace means valid; a message here marks both pickers as errored and
        /// replaces the hint text.
        /// </summary>
        private string _error;
        private DateTime? _dateLocal;
        private TimeSpan? _timeLocal;

        private MudDatePicker _datePicker;
        private MudTimePicker _timePicker;
        private PageScrollInteropWrapper _pageScroll;

        [Parameter]
        public string Label { get; set; }
        [Parameter]
        public string Hint { get; set; }

        [Parameter]
        public DateTime? DateTimeUtc
        {
            get
            {
                if (_dateLocal is null)
                {
                    return null;
                }

                // A missing time counts as local midnight. ToUniversalTime treats an Unspecified
                // kind as local, so a picked date with no time becomes that local midnight shifted
                // by the machine's UTC offset.
                var localDateTime = _dateLocal.Value + _timeLocal.GetValueOrDefault();
                return localDateTime.ToUniversalTime();
            }
            set
            {
                if(value is null)
                {
                    if (_dateLocal is not null)
                    {
                        _dateLocal = null;
                        _timeLocal = null;
                    }
                    return;
                }

                // A null value clears both halves when a date is set, since without a date the
                // value is already null and a chosen time is kept. Otherwise the value is turned to local time
                // first, so the date half is the local calendar day and can differ from the UTC
                // day near midnight.
                var localDateTime = value.Value.ToLocalTime();
                _dateLocal = localDateTime.Date;
                _timeLocal = localDateTime.TimeOfDay;
            }
        }

        [Parameter]
        public EventCallback<DateTime?> DateTimeUtcChanged { get; set; }

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool AllowFuture { get; set; } = true;
        
        [Parameter]
        public bool AllowPast { get; set; } = true;

        [Parameter]
        public bool Clearable { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; } = new();

        private DateTime? DateLocal
        {
            get => _dateLocal;
            set
            {
                // The change event is raised only on a real change, but validation runs on every
                // assignment, including re-selecting the same date.
                if (_dateLocal != value)
                {
                    _dateLocal = value;
                    // Reads the getter, so the parent receives the UTC value recombined from both
                    // halves.
                    DateTimeUtcChanged.InvokeAsync(DateTimeUtc);
                }
                Validate().FireForgetSafely();
            }
        }

        private TimeSpan? TimeLocal
        {
            get => _timeLocal;
            set
            {
                if (_timeLocal != value)
                {
                    _timeLocal = value;
                    DateTimeUtcChanged.InvokeAsync(DateTimeUtc);
                }
                Validate().FireForgetSafely();
            }
        }

        [CascadingParameter] public IOpForm Form { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenElement(1, "label");
            builder.AddAttribute(2, "for", _fieldId);
            builder.AddAttribute(3, "class", "input-label");
            builder.OpenElement(4, "span");
            builder.AddContent(5, Label);
            builder.CloseElement();
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "text-rustic-coral-500");
            builder.AddContent(8, Required ? "*" : string.Empty);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "date-and-time-picker-container");

            // A null bound leaves that side open; when future or past is disallowed, today's date
            // becomes the limit, and the exact time is checked later in ValidateCommon.
            DateTime? maxDate = AllowFuture ? null : DateTime.Today;
            DateTime? minDate = AllowPast ? null : DateTime.Today;

            builder.OpenComponent<MudDatePicker>(11);
            builder.AddComponentParameter(12, "MaxDate", maxDate);
            builder.AddComponentParameter(13, "MinDate", minDate);
            builder.AddComponentParameter(14, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(15, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(16, "Adornment", Adornment.Start);
            builder.AddComponentParameter(17, "Variant", Variant.Outlined);
            builder.AddComponentParameter(18, "Validation", new Func<Action>(() => ValidateDate));
            // Both pickers get the same Error flag, so a problem with either half marks both.
            builder.AddComponentParameter(19, "Error", !_error.IsNullOrWhitespace());
            // Closing the date picker may open the time picker; the time picker does the reverse,
            // guiding the user to fill both halves.
            builder.AddComponentParameter(20, "PickerClosed", EventCallback.Factory.Create(this, OpenTimePickerIfNotSet));
            builder.AddComponentParameter(21, "AdornmentIcon", "icon-calendar");
            builder.AddComponentParameter(22, "AdornmentColor", Color.Dark);
            builder.AddComponentParameter(23, "Class", "date-picker");
            builder.AddComponentParameter(24, "AutoClose", true);
            builder.AddComponentParameter(25, "Placeholder", Resource.NotSet);
            builder.AddComponentParameter(26, "UserAttributes", OtherAttributes());
            builder.AddComponentParameter(27, "Required", Required);
            builder.AddComponentParameter(28, "Date", DateLocal);
            builder.AddComponentParameter(29, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => DateLocal = value));
            // The action row gets a clear button, which ClearButton renders only when Clearable;
            // clearing goes through the DateLocal setter, so it also notifies and validates.
            builder.AddAttribute(30, "PickerActions", new RenderFragment<MudPicker<DateTime?>>(_ => ClearButton(() => DateLocal = null)));
            builder.AddComponentReferenceCapture(31, reference => _datePicker = (MudDatePicker)reference);
            builder.CloseComponent();

            builder.OpenComponent<MudTimePicker>(32);
            builder.AddComponentParameter(33, "TimeFormat", "HH:mm");
            builder.AddComponentParameter(34, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(35, "Adornment", Adornment.Start);
            builder.AddComponentParameter(36, "Variant", Variant.Outlined);
            builder.AddComponentParameter(37, "Validation", new Func<Action>(() => ValidateTime));
            builder.AddComponentParameter(38, "Error", !_error.IsNullOrWhitespace());
            builder.AddComponentParameter(39, "PickerClosed", EventCallback.Factory.Create(this, OpenDatePickerIfNotSet));
            builder.AddComponentParameter(40, "AdornmentIcon", "icon-clock");
            builder.AddComponentParameter(41, "AdornmentColor", Color.Dark);
            builder.AddComponentParameter(42, "Class", "date-picker");
            builder.AddComponentParameter(43, "AutoClose", true);
            builder.AddComponentParameter(44, "Placeholder", Resource.NotSet);
            builder.AddComponentParameter(45, "UserAttributes", OtherAttributes());
            builder.AddComponentParameter(46, "Required", Required);
            builder.AddComponentParameter(47, "Time", TimeLocal);
            builder.AddComponentParameter(48, "TimeChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => TimeLocal = value));
            builder.AddAttribute(49, "PickerActions", new RenderFragment<MudPicker<TimeSpan?>>(_ => ClearButton(() => TimeLocal = null)));
            builder.AddComponentReferenceCapture(50, reference => _timePicker = (MudTimePicker)reference);
            builder.CloseComponent();

            builder.CloseElement();

            // An error message takes precedence; the hint shows only when there is no error.
            if (!string.IsNullOrWhiteSpace(_error))
            {
                builder.OpenComponent<MudText>(51);
                builder.AddComponentParameter(52, "Color", Color.Error);
                builder.AddAttribute(53, "ChildContent", new RenderFragment(content => content.AddContent(0, _error)));
                builder.CloseComponent();
            }
            else if (!string.IsNullOrWhiteSpace(Hint))
            {
                builder.OpenElement(54, "p");
                builder.AddAttribute(55, "class", "hint-text");
                builder.AddContent(56, Hint);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Returns a fragment that renders nothing unless Clearable; the clear action is wrapped as
        /// a click callback bound to this component.
        /// </summary>
        private RenderFragment ClearButton(Action clear) => builder =>
        {
            if (Clearable)
            {
                builder.OpenComponent<MudButton>(0);
                builder.AddComponentParameter(1, "Class", "mr-auto align-self-start");
                builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, clear));
                builder.AddAttribute(3, "ChildContent", new RenderFragment(content => content.AddContent(0, Resource.Clear)));
                builder.CloseComponent();
            }
        };

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registers before the awaited scroll setup, so the form can find this field even
            // while initialization is still pending.
            Form?.Add(this);
            _pageScroll = new PageScrollInteropWrapper(Js);
            await _pageScroll.Init();
            _inputLoadedTask.TrySetResult();
        }
        
        /// <summary>
        /// Checks the full value: when Required, both halves must be present. The result is
        /// returned as a completed task and is true only when _error stays empty.
        /// </summary>
        public Task<bool> Validate()
        {
            _error = "";
            if (Required)
            {
                // The Required message comes first, so a time-range message from ValidateCommon,
                // if any, replaces it.
                if (_timeLocal is null || _dateLocal is null)
                {
                    _error = Resource.Required;
                }
            }
            ValidateCommon();

            return Task.FromResult(string.IsNullOrWhiteSpace(_error));
        }

        public void Dispose()
        {
            Form?.Remove(this);
        }

        public string GetElementId()
        {
            return _fieldId;
        }

        /// <summary>
        /// Checks only the date half for Required, then runs the shared range checks.
        /// </summary>
        private void ValidateDate()
        {
            _error = "";
            if (Required && _dateLocal is null)
            {
                _error = Resource.Required;
            }
            ValidateCommon();
        }

        private void ValidateTime()
        {
            _error = "";
            if (Required && _timeLocal is null)
            {
                _error = Resource.Required;
            }
            ValidateCommon();
        }

        private void ValidateCommon()
        {
            // Tracks the future error so the past check cannot overwrite it; only one range
            // message is kept.
            var hasFutureError = false;
            if (!AllowFuture && _dateLocal is not null)
            {
                // Compares local wall-clock time with DateTime.Now. With no time chosen, today's
                // date counts as midnight, so it passes when future values are disallowed and
                // fails when past values are disallowed.
                var selectedDateTime = _dateLocal.Value + _timeLocal.GetValueOrDefault();
                var isFuture = selectedDateTime > DateTime.Now;
                if (isFuture)
                {
                    _error = Resource.TimeCannotBeInFuture;
                    hasFutureError = true;
                }
            }

            if (!hasFutureError && !AllowPast && _dateLocal is not null)
            {
                var selectedDateTime = _dateLocal.Value + _timeLocal.GetValueOrDefault();
                var isPast = selectedDateTime < DateTime.Now;
                if (isPast)
                {
                    _error = Resource.TimeCannotBeInThePast;
                }
            }

            // InvokeAsync moves the re-render onto the renderer's context, since validation can
            // run from picker callbacks.
            InvokeAsync(StateHasChanged);
        }

        private void OpenTimePickerIfNotSet()
        {
            // A time of exactly zero counts as unset, so a field whose time is midnight reopens
            // the time picker after each date pick.
            if (_dateLocal is not null && (_timeLocal == null || _timeLocal == TimeSpan.Zero))
            {
                _timePicker.OpenAsync();
            }
        }

        private void OpenDatePickerIfNotSet()
        {
            // Only opens the date picker when a time exists but no date, since the UTC value stays
            // null without a date.
            if (_timeLocal is not null && _dateLocal is null)
            {
                _datePicker.OpenAsync();
            }
        }

        private Dictionary<string, object> OtherAttributes()
        {
            // Writes the id into the caller's dictionary on every render, replacing any id the
            // caller passed.
            UserAttributes["id"] = _fieldId;
            return UserAttributes;
        }
    }
}
