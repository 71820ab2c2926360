/*
 * Renders a labelled pair of date pickers for the start and end of a range. They sit side by side
 * from the sm breakpoint up and stack below it. Each pick or clear writes straight into the
 * DateRange instance received as a parameter, then raises DateRangeChanged with that same
 * instance, so the parent sees the change on its own object. The start picker's upper limit comes
 * from the end value, and the end picker's lower limit comes from the start. Both pickers share
 * one CSS class that switches between unselected and selected styling.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers
{
    public class DateRangePicker : ComponentBase
    {
        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Must not be null, because rendering and both setters read and write its Start and End
        /// directly.
        /// </summary>
        [Parameter]
        public DateRange DateRange { get; set; }

        [Parameter]
        public PickerVariant PickerVariant { get; set; }

        [Parameter]
        public EventCallback<DateRange> DateRangeChanged { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string EndText { get; set; }

        [Parameter]
        public string StartPlaceholder { get; set; }

        [Parameter]
        public string EndPlaceholder { get; set; }

        [Parameter]
        public bool Clearable { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public bool ShowDash { get; set; }

        /// <summary>
        /// One class serves both pickers: "date-text" while nothing is chosen, "date-text-selected"
        /// once a date is. It holds the unselected value until parameters are first set.
        /// </summary>
        private string _dateTextClass = "date-text";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "date-range-picker d-flex flex-column gap-1");
            builder.AddAttribute(2, "style", (FullWidth ? "width: 100%" : "") + " " + Style);

            builder.OpenElement(3, "label");
            builder.AddAttribute(4, "class", "body-1 text-primary");
            builder.AddContent(5, Label);
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex flex-wrap justify-center align-center gap-1 flex-sm-nowrap");

            builder.OpenComponent<MudDatePicker>(8);
            builder.AddComponentParameter(9, "Date", DateRange.Start);
            builder.AddComponentParameter(10, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, SetStartDate));
            // The start cannot pass the chosen end, or today when no end is chosen. For example,
            // with End set to 10 March, no day after 10 March is selectable in the start picker.
            builder.AddComponentParameter(11, "MaxDate", (DateTime?)(DateRange.End ?? DateTime.Today.ToLocalTime()));
            builder.AddComponentParameter(12, "Disabled", Disabled);
            builder.AddComponentParameter(13, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(14, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(15, "Adornment", Adornment.Start);
            builder.AddComponentParameter(16, "Variant", Variant.Outlined);
            builder.AddComponentParameter(17, "PickerVariant", PickerVariant);
            builder.AddComponentParameter(18, "AdornmentIcon", "icon-calendar");
            builder.AddComponentParameter(19, "Class", "date-picker " + _dateTextClass);
            builder.AddComponentParameter(20, "AutoClose", true);
            builder.AddComponentParameter(21, "Placeholder", StartPlaceholder);
            // MudBlazor passes the picker as the fragment argument, which is ignored here. The
            // actions area holds only a Clear button, and only when Clearable is set. That button
            // clears the start through the same setter a pick uses.
            builder.AddAttribute(22, "PickerActions", (RenderFragment<MudPicker<DateTime?>>)(_ => actions =>
            {
                if (Clearable)
                {
                    actions.OpenComponent<MudButton>(23);
                    actions.AddComponentParameter(24, "Class", "mr-auto align-self-start");
                    actions.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetStartDate(null)));
                    actions.AddAttribute(26, "ChildContent", (RenderFragment)(content => content.AddContent(27, Resource.Clear)));
                    actions.CloseComponent();
                }
            }));
            builder.CloseComponent();

            // The empty break div and the dash icon hidden below sm together let the second picker
            // wrap under the first on narrow screens. The dash shows only when both pickers sit on
            // one row.
            builder.AddMarkupContent(28, "<div class=\"break-until-sm\"></div>");

            builder.OpenComponent<BrirobexIcon>(29);
            builder.AddComponentParameter(30, "Icon", "icon2-minus");
            builder.AddComponentParameter(31, "Class", "d-none d-sm-block");
            builder.CloseComponent();

            builder.OpenComponent<MudDatePicker>(32);
            builder.AddComponentParameter(33, "Date", DateRange.End);
            builder.AddComponentParameter(34, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, SetEndDate));
            // The end is capped at today whatever the start is. Its lower bound is the start, or
            // DateTime.MinValue when no start is set, which leaves it effectively open.
            builder.AddComponentParameter(35, "MaxDate", (DateTime?)DateTime.Today.ToLocalTime());
            builder.AddComponentParameter(36, "MinDate", (DateTime?)(DateRange.Start ?? DateTime.MinValue.ToLocalTime()));
            builder.AddComponentParameter(37, "Disabled", Disabled);
            builder.AddComponentParameter(38, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(39, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(40, "Adornment", Adornment.Start);
            builder.AddComponentParameter(41, "Variant", Variant.Outlined);
            builder.AddComponentParameter(42, "PickerVariant", PickerVariant);
            builder.AddComponentParameter(43, "AdornmentIcon", "icon-calendar");
            builder.AddComponentParameter(44, "AdornmentColor", Color.Dark);
            builder.AddComponentParameter(45, "Class", "date-picker " + _dateTextClass);
            builder.AddComponentParameter(46, "AutoClose", true);
            builder.AddComponentParameter(47, "Placeholder", EndPlaceholder);
            builder.AddAttribute(48, "PickerActions", (RenderFragment<MudPicker<DateTime?>>)(_ => actions =>
            {
                if (Clearable)
                {
                    actions.OpenComponent<MudButton>(49);
                    actions.AddComponentParameter(50, "Class", "mr-auto align-self-start");
                    actions.AddComponentParameter(51, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetEndDate(null)));
                    actions.AddAttribute(52, "ChildContent", (RenderFragment)(content => content.AddContent(53, Resource.Clear)));
                    actions.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Recomputes the shared class from both ends whenever the parent passes parameters: both
        /// null gives "date-text", and either one set gives "date-text-selected".
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            _dateTextClass = DateRange.End == null && DateRange.Start == null ? "date-text" : "date-text-selected";
        }

        /// <summary>
        /// Writes the end into the shared DateRange before raising DateRangeChanged, so the
        /// callback receives the same instance the parent passed in, already updated. Here the
        /// class follows only the end's new value.
        /// </summary>
        private async Task SetEndDate(DateTime? endDate)
        {
            DateRange.End = endDate;
            _dateTextClass = DateRange.End != null ? "date-text-selected" : "date-text";
            await DateRangeChanged.InvokeAsync(DateRange);
        }

        /// <summary>
        /// Mirror of SetEndDate for the start. Passing null is how the Clear button empties it.
        /// </summary>
        private async Task SetStartDate(DateTime? startDate)
        {
            DateRange.Start = startDate;
            _dateTextClass = DateRange.Start != null ? "date-text-selected" : "date-text";
            await DateRangeChanged.InvokeAsync(DateRange);
        }
    }
}
