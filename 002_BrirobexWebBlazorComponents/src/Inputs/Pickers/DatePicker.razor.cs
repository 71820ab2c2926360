/*
 * Wraps a MudDatePicker with a small grey label above it and a fixed calendar style, and passes
 * the date value and change callback straight between the parent and the picker. It keeps no date
 * state of its own, so the shown date changes only when the parent updates Date in response to
 * DateChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using System;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers
{
    public class DatePicker : ComponentBase
    {
        [Parameter] public string Style { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public DateTime? Date { get; set; }
        [Parameter] public EventCallback<DateTime?> DateChanged { get; set; }
        [Parameter] public PickerVariant PickerVariant { get; set; }
        [Parameter] public DateTime? MinDate { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string EndText { get; set; }
        [Parameter] public bool Clearable { get; set; }
        [Parameter] public bool FullWidth { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenComponent<BrirobexText>(1);
            builder.AddComponentParameter(2, "Size", FontSize.Small);
            builder.AddComponentParameter(3, "Color", FontColor.Grey);
            builder.AddAttribute(4, "ChildContent", new RenderFragment(content => content.AddContent(0, Label)));
            builder.CloseComponent();

            builder.OpenComponent<MudDatePicker>(5);
            builder.AddComponentParameter(6, "Date", Date);
            // Rewraps the parent's callback with this component as receiver, so picker changes go
            // straight to the parent.
            builder.AddComponentParameter(7, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, DateChanged));
            // Only a lower bound is supported here; there is no upper limit on the date.
            builder.AddComponentParameter(8, "MinDate", MinDate);
            builder.AddComponentParameter(9, "Disabled", Disabled);
            builder.AddComponentParameter(10, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(11, "AnchorOrigin", Origin.BottomLeft);
            // The Style parameter is not passed on; only FullWidth affects the picker's inline
            // width.
            builder.AddComponentParameter(12, "Style", FullWidth ? "width: 100%" : "");
            builder.AddComponentParameter(13, "Adornment", Adornment.Start);
            builder.AddComponentParameter(14, "Variant", Variant.Outlined);
            builder.AddComponentParameter(15, "PickerVariant", PickerVariant);
            builder.AddComponentParameter(16, "AdornmentIcon", "icon-calendar");
            builder.AddComponentParameter(17, "AdornmentColor", Color.Dark);
            builder.AddComponentParameter(18, "Class", "date-picker");
            builder.AddComponentParameter(19, "AutoClose", true);
            builder.AddComponentParameter(20, "Placeholder", Resource.NotSet);
            // Every picker gets the action row, but ClearButton adds a button only when Clearable
            // is set.
            builder.AddAttribute(21, "PickerActions", new RenderFragment<MudPicker<DateTime?>>(_ => ClearButton));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void ClearButton(RenderTreeBuilder builder)
        {
            if (Clearable)
            {
                builder.OpenComponent<MudButton>(0);
                builder.AddComponentParameter(1, "Class", "mr-auto align-self-start");
                // Clearing sends null to the parent and does not change Date here; the picker
                // empties only if the parent binds the value back.
                builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DateChanged.InvokeAsync(null)));
                builder.AddAttribute(3, "ChildContent", new RenderFragment(content => content.AddContent(0, Resource.Clear)));
                builder.CloseComponent();
            }
        }
    }
}
