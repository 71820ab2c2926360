/*
 * Renders an editor for a recurring task schedule with four labelled groups: start date, repeat
 * interval, an optional due-date offset and the end condition. BuildRenderTree lays out the
 * groups, and each one is filled by a render-fragment method that reads from and writes into the
 * bound RecurringSchedule instance. Start date, repeat period, due period and end date edits then
 * call UpdateScheduleModel to raise RecurringScheduleChanged. The two multiplier values and the
 * end status are written into the model without raising it. Error texts reported by the number
 * inputs are kept in fields, and on each render they decide whether an error or a grey hint
 * appears under a row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.DataEnums.Tasks;
using System;
using System.Collections.Generic;
using Brirobex.WebBlazor.Components.Resources;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Tasks
{
    public class TaskRecurringContent : ComponentBase
    {
        /// <summary>
        /// Passed to every input in the form; the due multiplier and end date inputs can also be
        /// disabled by the model's own state.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Must be set by the parent before the first render, because every build method
        /// dereferences it; callbacks mutate this same instance in place rather than replacing it.
        /// </summary>
        [Parameter]
        public TaskRecurringScheduleModel RecurringSchedule { get; set; } = null!;

        /// <summary>
        /// Raised with the same instance that was mutated, and only after start date, repeat
        /// period, due period or end date edits.
        /// </summary>
        [Parameter]
        public EventCallback<TaskRecurringScheduleModel> RecurringScheduleChanged { get; set; }

        /// <summary>
        /// The group sequence numbers 3 to 6 are fixed literals so the diffing algorithm matches
        /// each group to itself across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column my-3 gap-5");
            builder.AddAttribute(2, "xmlns", "http://www.w3.org/1999/html");
            AddInputGroup(builder, 3, Resource.StartDate, BuildStartDate);
            AddInputGroup(builder, 4, Resource.RepeatsEvery, BuildRepeats);
            AddInputGroup(builder, 5, Resource.DueInOptional, BuildDueIn);
            AddInputGroup(builder, 6, Resource.Ends, BuildEnds);
            builder.CloseElement();
        }

        /// <summary>
        /// The region gives the group its own sequence space, so the inner numbers 0 to 2 cannot
        /// clash with the caller's numbering, and the same helper can be called repeatedly with
        /// different outer sequences.
        /// </summary>
        private static void AddInputGroup(RenderTreeBuilder builder, int sequence, string label, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<OpInputGroup>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps a hint or error line in small regular-weight text of the given colour; like
        /// AddInputGroup it uses a region so the inner sequence numbers restart at 0.
        /// </summary>
        private static void AddHintText(RenderTreeBuilder builder, int sequence, FontColor color, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<BrirobexText>(0);
            builder.AddComponentParameter(1, "Size", FontSize.Small);
            builder.AddComponentParameter(2, "Color", (FontColor?)color);
            builder.AddComponentParameter(3, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(4, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// A cleared picker reports null, which is replaced by today's date, so StartDate never
        /// stays empty after an edit; MinDate of today blocks choosing past dates in the picker.
        /// </summary>
        private void BuildStartDate(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDatePicker>(0);
            builder.AddComponentParameter(1, "Date", (DateTime?)RecurringSchedule.StartDate);
            builder.AddComponentParameter(2, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) =>
            {
                RecurringSchedule.StartDate = value ?? DateTime.Today;
                UpdateScheduleModel();
            }));
            builder.AddComponentParameter(3, "MinDate", (DateTime?)DateTime.Today);
            builder.AddComponentParameter(4, "Disabled", Disabled);
            builder.AddComponentParameter(5, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(6, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(7, "Adornment", Adornment.Start);
            builder.AddComponentParameter(8, "Variant", Variant.Outlined);
            builder.AddComponentParameter(9, "PickerVariant", PickerVariant.Dialog);
            builder.AddComponentParameter(10, "AdornmentIcon", "icon-calendar");
            builder.AddComponentParameter(11, "AdornmentColor", Color.Dark);
            builder.AddComponentParameter(12, "Class", "date-picker");
            builder.AddComponentParameter(13, "AutoClose", true);
            builder.AddComponentParameter(14, "Required", true);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a row holding the repeat multiplier and the repeat unit, with either the
        /// multiplier's error text or a preview of upcoming dates underneath.
        /// </summary>
        private void BuildRepeats(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex gap-2");

            builder.OpenComponent<OpNumberInput<int>>(4);
            builder.AddComponentParameter(5, "Min", 1);
            // The upper bound follows the current unit, for example Week gives 52 and Day gives
            // 365, so the bound changes when the unit changes.
            builder.AddComponentParameter(6, "Max", MaxValueForPeriod(RecurringSchedule.Period));
            builder.AddComponentParameter(7, "Required", true);
            builder.AddComponentParameter(8, "Disabled", Disabled);
            builder.AddComponentParameter(9, "ErrorTextVisible", false);
            builder.AddComponentParameter(10, "Style", "width: 6rem;");
            builder.AddComponentParameter(11, "Value", RecurringSchedule.PeriodMultiplier);
            // Only stores the value; no change notification is raised here, so the parent learns
            // of it only through a later edit that calls UpdateScheduleModel.
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<int>(this, value => RecurringSchedule.PeriodMultiplier = value));
            builder.AddComponentParameter(13, "ErrorText", _periodMultiplierErrorText);
            // The child's error text is captured here because the input hides its own message
            // (ErrorTextVisible is false) and this component shows it below the row instead.
            builder.AddComponentParameter(14, "ErrorTextChanged", EventCallback.Factory.Create<string>(this, value => _periodMultiplierErrorText = value));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexSelect<TaskRecurrencePeriod>>(15);
            builder.AddComponentParameter(16, "Style", "width: 200px");
            builder.AddComponentParameter(17, "SelectedItem", RecurringSchedule.Period);
            // Resetting the multiplier to 1 keeps it inside the new unit's range; for example 40
            // days would exceed the Month maximum of 12.
            builder.AddComponentParameter(18, "SelectedItemChanged", EventCallback.Factory.Create<TaskRecurrencePeriod>(this, (TaskRecurrencePeriod value) =>
            {
                RecurringSchedule.Period = value;
                RecurringSchedule.PeriodMultiplier = 1;
                UpdateScheduleModel();
            }));
            // NoRecurrences is left out, so a repeating schedule must always choose Month, Week or
            // Day.
            builder.AddComponentParameter(19, "Items", Enum.GetValues<TaskRecurrencePeriod>()
                .Where(e => e != TaskRecurrencePeriod.NoRecurrences)
                .ToList());
            builder.AddComponentParameter(20, "Disabled", Disabled);
            builder.AddComponentParameter(21, "ToStringFunc", new Func<TaskRecurrencePeriod, string>(RecurrencePeriodToString));
            builder.CloseComponent();

            builder.CloseElement();

            // The two branches use distinct sequences 22 and 23 so the framework treats the error
            // line and the preview as different content rather than patching one into the other.
            if (!string.IsNullOrWhiteSpace(_periodMultiplierErrorText))
            {
                AddHintText(builder, 22, FontColor.Error, text => text.AddContent(0, _periodMultiplierErrorText));
            }
            else
            {
                AddHintText(builder, 23, FontColor.Grey, BuildNextOccurrences);
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Gets the upcoming dates from the model and shows at most three as local date strings.
        /// With five occurrences, three dates are listed and the CommaEtc suffix follows. With
        /// none, it explains that the schedule stops at EndDate.
        /// </summary>
        private void BuildNextOccurrences(RenderTreeBuilder builder)
        {
            // Materialised once so that Count, the first three items and the "more than three"
            // check all see the same sequence.
            List<DateTime> occurrences = RecurringSchedule.NextOccurrencesUtc().ToList();
            if (occurrences.Count > 0)
            {
                builder.OpenElement(0, "span");
                builder.AddContent(1, Resource.NextTasksWillBeCreatedOn);
                builder.CloseElement();

                builder.OpenElement(2, "span");
                builder.AddAttribute(3, "class", "font-semi-bold");
                // A non-breaking space keeps the label and the first date apart without allowing a
                // line break between them.
                builder.AddContent(4, "\u00A0");
                builder.AddContent(5, string.Join(", ", occurrences.Select(d => d.ToLocalDateString()).Take(3)));
                builder.CloseElement();

                if (occurrences.Count > 3)
                {
                    builder.OpenElement(6, "span");
                    builder.AddAttribute(7, "class", "font-semi-bold");
                    builder.AddContent(8, Resource.CommaEtc);
                    builder.CloseElement();
                }
            }
            else
            {
                builder.OpenElement(9, "span");
                // If EndDate is null the placeholder receives null, which string.Format renders as
                // empty text.
                builder.AddContent(10, string.Format(Resource.NoMoreTasksBecauseStopsRepeatingOnX, RecurringSchedule.EndDate?.ToDateString()));
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Builds the due-date row. Unlike the repeat row, NoRecurrences is offered here and means
        /// no due date: it makes the maximum 0 and disables the number input.
        /// </summary>
        private void BuildDueIn(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex gap-2");

            builder.OpenComponent<OpNumberInput<int>>(4);
            builder.AddComponentParameter(5, "Min", 1);
            builder.AddComponentParameter(6, "Max", MaxValueForPeriod(RecurringSchedule.DueDatePeriod));
            builder.AddComponentParameter(7, "Required", true);
            builder.AddComponentParameter(8, "Disabled", Disabled || RecurringSchedule.DueDatePeriod == TaskRecurrencePeriod.NoRecurrences);
            builder.AddComponentParameter(9, "ErrorTextVisible", false);
            builder.AddComponentParameter(10, "Style", "width: 6rem;");
            builder.AddComponentParameter(11, "Value", RecurringSchedule.DueInXDate);
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<int>(this, value => RecurringSchedule.DueInXDate = value));
            builder.AddComponentParameter(13, "ErrorText", _dueDatePeriodMultiplierErrorText);
            builder.AddComponentParameter(14, "ErrorTextChanged", EventCallback.Factory.Create<string>(this, value => _dueDatePeriodMultiplierErrorText = value));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexSelect<TaskRecurrencePeriod>>(15);
            builder.AddComponentParameter(16, "Style", "width: 200px");
            builder.AddComponentParameter(17, "SelectedItem", RecurringSchedule.DueDatePeriod);
            // DueDatePeriodChanged also resets the multiplier, so the unit and the count stay
            // consistent.
            builder.AddComponentParameter(18, "SelectedItemChanged", EventCallback.Factory.Create<TaskRecurrencePeriod>(this, new Action<TaskRecurrencePeriod>(DueDatePeriodChanged)));
            builder.AddComponentParameter(19, "Items", Enum.GetValues<TaskRecurrencePeriod>().ToList());
            builder.AddComponentParameter(20, "Disabled", Disabled);
            builder.AddComponentParameter(21, "ToStringFunc", new Func<TaskRecurrencePeriod, string>(RecurrencePeriodToString));
            builder.CloseComponent();

            builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(_dueDatePeriodMultiplierErrorText))
            {
                AddHintText(builder, 22, FontColor.Error, text => text.AddContent(0, _dueDatePeriodMultiplierErrorText));
            }

            // The explanation appears only when there is no error, the count is positive and a
            // unit is chosen. For example, 3 with Week is formatted as "3 weeks" into
            // TheDueDateWillBe.
            if (string.IsNullOrWhiteSpace(_dueDatePeriodMultiplierErrorText)
                && RecurringSchedule.DueInXDate > 0
                && RecurringSchedule.DueDatePeriod != TaskRecurrencePeriod.NoRecurrences)
            {
                AddHintText(builder, 23, FontColor.Grey, text => text.AddContent(0,
                    string.Format(Resource.TheDueDateWillBe, $"{RecurringSchedule.DueInXDate} {GetPeriodAsText(RecurringSchedule.DueDatePeriod)}")));
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Radio group selecting whether the schedule ends. The selection is stored without raising
        /// RecurringScheduleChanged.
        /// </summary>
        private void BuildEnds(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexRadioGroup<TaskRecurringEndTimeStatus>>(0);
            builder.AddComponentParameter(1, "SelectedValue", RecurringSchedule.EndTimeStatus);
            builder.AddComponentParameter(2, "SelectedValueChanged", EventCallback.Factory.Create<TaskRecurringEndTimeStatus>(this, value => RecurringSchedule.EndTimeStatus = value));
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildEndOptions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Produces the two options in a fixed order, "never" and "after a date", each inside its
        /// own region.
        /// </summary>
        private void BuildEndOptions(RenderTreeBuilder builder)
        {
            // The Disabled status is the option labelled Never.
            AddEndOption(builder, 0, TaskRecurringEndTimeStatus.Disabled, option => option.AddContent(0, Resource.Never));
            AddEndOption(builder, 1, TaskRecurringEndTimeStatus.Enabled, BuildEndDate);
        }

        private void AddEndOption(RenderTreeBuilder builder, int sequence, TaskRecurringEndTimeStatus status, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<BrirobexRadio<TaskRecurringEndTimeStatus>>(0);
            builder.AddComponentParameter(1, "Value", status);
            builder.AddAttribute(2, "Disabled", Disabled);
            builder.AddComponentParameter(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The end date picker is disabled until the Enabled end option is chosen. Switching back
        /// to Never leaves any stored EndDate in place. MinDate keeps the end from preceding the
        /// start date.
        /// </summary>
        private void BuildEndDate(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Resource.After);
            builder.OpenComponent<MudDatePicker>(1);
            builder.AddComponentParameter(2, "Date", RecurringSchedule.EndDate);
            builder.AddComponentParameter(3, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) =>
            {
                // Unlike the start date, null is kept here, so clearing the picker removes the end
                // date.
                RecurringSchedule.EndDate = value;
                UpdateScheduleModel();
            }));
            builder.AddComponentParameter(4, "MinDate", (DateTime?)RecurringSchedule.StartDate);
            builder.AddComponentParameter(5, "Disabled", Disabled || RecurringSchedule.EndTimeStatus == TaskRecurringEndTimeStatus.Disabled);
            builder.AddComponentParameter(6, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(7, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(8, "Adornment", Adornment.Start);
            builder.AddComponentParameter(9, "Variant", Variant.Outlined);
            builder.AddComponentParameter(10, "PickerVariant", PickerVariant.Dialog);
            builder.AddComponentParameter(11, "AdornmentIcon", "icon-calendar");
            builder.AddComponentParameter(12, "AdornmentColor", Color.Dark);
            builder.AddComponentParameter(13, "Class", "date-picker ml-4");
            builder.AddComponentParameter(14, "AutoClose", true);
            builder.CloseComponent();
        }

        /// <summary>
        /// Supplies the select labels; NoRecurrences shows the Select prompt text, and any value
        /// outside the four known members throws.
        /// </summary>
        private string RecurrencePeriodToString(TaskRecurrencePeriod period)
        {
            switch (period)
            {
                case TaskRecurrencePeriod.NoRecurrences:
                    return Resource.Select;

                case TaskRecurrencePeriod.Month:
                    return Resource.Month;

                case TaskRecurrencePeriod.Week:
                    return Resource.Week;

                case TaskRecurrencePeriod.Day:
                    return Resource.Day;

                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        /// <summary>
        /// Caps a multiplier per unit: 12 months, 52 weeks or 365 days. NoRecurrences gives 0,
        /// matching the disabled due input. Unknown values throw.
        /// </summary>
        private int MaxValueForPeriod(TaskRecurrencePeriod period)
        {
            switch (period)
            {
                case TaskRecurrencePeriod.NoRecurrences:
                    return 0;

                case TaskRecurrencePeriod.Month:
                    return 12;

                case TaskRecurrencePeriod.Week:
                    return 52;

                case TaskRecurrencePeriod.Day:
                    return 365;

                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        /// <summary>
        /// Starts the callback with the same model instance and returns without waiting for it to
        /// complete.
        /// </summary>
        private void UpdateScheduleModel()
        {
            RecurringScheduleChanged.InvokeAsync(RecurringSchedule);
        }

        /// <summary>
        /// Error text last reported by the repeat multiplier input; null or whitespace means there
        /// is no error.
        /// </summary>
        private string? _periodMultiplierErrorText;
        /// <summary>
        /// Returns the lower-cased unit name, plural when DueInXDate is above 1: 1 with Day gives
        /// "day" and 2 gives "days". The count always comes from DueInXDate whichever period is
        /// passed, so this matches only the due-date row.
        /// </summary>
        private string GetPeriodAsText(TaskRecurrencePeriod period)
        {
            switch (period)
            {
                case TaskRecurrencePeriod.NoRecurrences:
                    return string.Empty;

                case TaskRecurrencePeriod.Month:
                    return (RecurringSchedule.DueInXDate > 1 ? Resource.Months : Resource.Month).ToLower();

                case TaskRecurrencePeriod.Week:
                    return (RecurringSchedule.DueInXDate > 1 ? Resource.Weeks : Resource.Week).ToLower();

                case TaskRecurrencePeriod.Day:
                    return (RecurringSchedule.DueInXDate > 1 ? Resource.Days : Resource.Day).ToLower();

                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        /// <summary>
        /// Error text last reported by the due multiplier input; it is rendered under the due row
        /// in place of the due-date explanation.
        /// </summary>
        private string? _dueDatePeriodMultiplierErrorText;
        /// <summary>
        /// NoRecurrences sets the count to 0, in line with that period's maximum of 0, and any real
        /// unit starts at 1. The change is then raised to the parent.
        /// </summary>
        private void DueDatePeriodChanged(TaskRecurrencePeriod period)
        {
            RecurringSchedule.DueDatePeriod = period;
            RecurringSchedule.DueInXDate = period == TaskRecurrencePeriod.NoRecurrences ? 0 : 1;
            UpdateScheduleModel();

        }
    }
}
