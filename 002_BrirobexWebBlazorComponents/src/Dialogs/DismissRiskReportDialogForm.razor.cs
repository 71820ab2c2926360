/*
 * Renders a form for dismissing a risk report, made up of a heading, an explanation, a multi-line
 * reason input, and Cancel and Dismiss buttons. The input stores the typed text in _reason through
 * its ValueChanged callback. The Dismiss button passes that text to the parent's DismissRiskReport
 * callback, which leaves the dismissal itself to the parent. Cancel forwards the click to
 * OnCancel. While the parent's callback is pending, _loading disables both buttons.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public class DismissRiskReportDialogForm : ComponentBase
    {
        /// <summary>
        /// Gets or sets the id of the risk report
        /// </summary>
        [Parameter]
        public long RiskReportId { get; set; }

        /// <summary>
        /// Gets or sets the id of the property that the risk report is associated with
        /// </summary>
        [Parameter]
        public long PropertyId { get; set; }

        /// <summary>
        /// On Dismiss Risk Report event
        /// </summary>
        [Parameter] 
        public EventCallback<string> DismissRiskReport { get; set; }

        /// <summary>
        /// On Cancel event
        /// </summary>
        [Parameter] 
        public EventCallback OnCancel { get; set; }

        /// <summary>
        /// The text displayed inside the cancel button
        /// </summary>
        [Parameter] 
        public string CancelText { get; set; } = Resource.Cancel;

        /// <summary>
        /// Gets or sets the snackbar.
        /// </summary>
        /// <value>The snackbar.</value>
        [Inject]
        ISnackbar Snackbar { get; set; }

        /// <summary>
        /// Gets or sets the property risk report service.
        /// </summary>
        /// <value>The property risk report service.</value>
        [Inject]
        IPropertyRiskReportService PropertyRiskReportService { get; set; }
        
        /// <summary>
        /// Holds the current text of the reason input. It stays null until the input raises
        /// ValueChanged, so pressing Dismiss before typing passes null to DismissRiskReport.
        /// </summary>
        private string _reason;
        /// <summary>
        /// True only while DismissReport awaits the parent's callback; it is bound to the Disabled
        /// parameter of both buttons.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// The sequence numbers run from 0 to 43 and stay unique across the tree and nested
        /// fragments, as Blazor's diffing requires. The outer div's fixed 560px height holds both
        /// the form area and the button row.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "height: 560px;");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "form");

            builder.OpenComponent<BrirobexText>(4);
            builder.AddComponentParameter(5, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(6, "Size", FontSize.DisplayXs);
            builder.AddComponentParameter(7, "Color", (FontColor?)FontColor.Gray900);
            builder.AddComponentParameter(8, "Class", "mt-6 mb-4");
            builder.AddComponentParameter(9, "Style", "text-align: center;");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(11, Resource.DismissRisk)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(12);
            builder.AddComponentParameter(13, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(14, "Color", (FontColor?)FontColor.Gray600);
            builder.AddComponentParameter(15, "Size", FontSize.Sm);
            builder.AddComponentParameter(16, "Class", "mb-8");
            builder.AddComponentParameter(17, "Style", "text-align: center;");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(text => text.AddContent(19, Resource.EnterDismissRiskReason)));
            builder.CloseComponent();

            // The input is controlled: Value is read from _reason on each render, ValueChanged
            // writes it back, and a MaxLength of 256 is passed along with seven lines.
            builder.OpenComponent<BrirobexInput<string>>(20);
            builder.AddComponentParameter(21, "Label", Resource.DismissalReason);
            builder.AddComponentParameter(22, "Placeholder", Resource.AddReason);
            builder.AddComponentParameter(23, "MaxLength", 256);
            builder.AddComponentParameter(24, "Lines", 7);
            builder.AddComponentParameter(25, "HelperText", Resource.DismissRiskReasonHint);
            builder.AddComponentParameter(26, "Class", "mb-12");
            builder.AddComponentParameter(27, "Value", _reason);
            // The handler is created with this as receiver, so Blazor re-renders this component
            // after the field is written, and the next render passes the new text back as Value.
            builder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _reason = value; }));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "buttons-container");

            builder.OpenComponent<BrirobexButton>(31);
            builder.AddComponentParameter(32, "Type", ButtonType.Tertiary);
            builder.AddComponentParameter(33, "FullWidth", true);
            // Forwards the click straight to the parent's OnCancel without touching _reason or
            // calling any service.
            builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
            builder.AddComponentParameter(35, "Disabled", _loading);
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, CancelText)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(38);
            builder.AddComponentParameter(39, "FullWidth", true);
            builder.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DismissReport));
            builder.AddComponentParameter(41, "Disabled", _loading);
            builder.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, Resource.DismissRisk)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Sets _loading, awaits the parent's handler with the current reason, then clears the
        /// flag. Because this runs as an EventCallback with this as receiver, Blazor re-renders
        /// after the first await to show both buttons disabled, and again on completion to enable
        /// them.
        /// </summary>
        private async Task DismissReport()
        {
            _loading = true;
            await DismissRiskReport.InvokeAsync(_reason);
            _loading = false;
        }
    }
}
