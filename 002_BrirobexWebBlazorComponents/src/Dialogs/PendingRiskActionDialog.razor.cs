/*
 * Shows a pending risk report in a modal so the user can accept or dismiss it. A parent calls Show
 * with a summary, which opens the dialog with skeleton placeholders, loads the property boundary
 * and the full report, and re-renders. BuildRenderTree wraps the content in EmptyBaseDialog, and
 * RenderDialogContent switches between the details view and a DismissRiskReportDialogForm
 * according to _showDismissForm. Accept and OnDismissClicked send the summary's property and
 * report ids to the report service, show a success snackbar, hide the dialog and notify the parent
 * through OnAccept or OnDismissed, so Show must run before either button is used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos.Properties;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Risks;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public class PendingRiskActionDialog : ComponentBase
    {
        /// <summary>
        /// Added as an attribute name on each element this component renders itself, so styles
        /// scoped to that attribute match these elements.
        /// </summary>
        const string CssScope = "b-qti3mt45qt";

        /// <summary>
        /// Null until Show has fetched the report; every section of the details view checks it and
        /// renders a skeleton while it is null.
        /// </summary>
        BaseRiskModel _riskReport;
        /// <summary>
        /// Passed to RiskMap; after Show it holds exactly one entry, the loaded report.
        /// </summary>
        List<BaseRiskModel> _risks = new();
        PropertyLocationDto _propertyLocationDto;
        long _propertyId;
        /// <summary>
        /// Forwarded to EmptyBaseDialog as Loading; set during Show and while a dismissal request
        /// runs.
        /// </summary>
        bool _loading;
        [Inject]
        IPropertyService PropertyService { get; set; }

        [Inject]
        IPropertyRiskReportService RiskReportService { get; set; }

        [Inject]
        ISnackbar Snackbar { get; set; }

        [Inject]
        IPropertyRiskReportService PropertyRiskReportService { get; set; }

        /// <summary>
        /// Chooses which view RenderDialogContent builds: false for the details view, true for the
        /// dismiss form.
        /// </summary>
        bool _showDismissForm;

        [Parameter]
        public EventCallback<long> OnAccept { get; set; }

        [Parameter]
        public EventCallback OnDismissed { get; set; }

        private bool IsVisible { get; set; }
        private RiskSummaryModel RiskSummary { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, CssScope);
            builder.OpenComponent<EmptyBaseDialog>(2);
            builder.AddComponentParameter(3, "Loading", _loading);
            builder.AddComponentParameter(4, "ContentClass", "dialog");
            builder.AddComponentParameter(5, "MobileFullScreen", true);
            builder.AddComponentParameter(6, "IsVisible", IsVisible);
            // Two-way binding, so when EmptyBaseDialog closes itself the new value is written back
            // and later renders do not reopen it.
            builder.AddComponentParameter(7, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => IsVisible = value));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderDialogContent);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders inside EmptyBaseDialog's ChildContent as its own fragment, so its sequence
        /// numbers only have to be unique and stable within this method.
        /// </summary>
        void RenderDialogContent(RenderTreeBuilder builder)
        {
            // The dismiss form uses sequence numbers 143 to 148, kept apart from the details
            // view's range so the renderer never matches frames from the two views.
            if (_showDismissForm)
            {
                builder.OpenComponent<DismissRiskReportDialogForm>(143);
                // RiskSummary is set by Show; this branch is only reachable after ShowDismissForm,
                // which the details view offers once Show has opened the dialog.
                builder.AddComponentParameter(144, "RiskReportId", RiskSummary.Id);
                builder.AddComponentParameter(145, "PropertyId", RiskSummary.PropertyId);
                builder.AddComponentParameter(146, "CancelText", Resource.Back);
                builder.AddComponentParameter(147, "OnCancel", EventCallback.Factory.Create(this, ShowInitialForm));
                builder.AddComponentParameter(148, "DismissRiskReport", EventCallback.Factory.Create<string>(this, OnDismissClicked));
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "initial-form-container");
            builder.AddAttribute(11, CssScope);

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "initial-form");
            builder.AddAttribute(14, CssScope);

            builder.OpenComponent<BrirobexText>(15);
            builder.AddComponentParameter(16, "Size", FontSize.Large);
            builder.AddComponentParameter(17, "Color", (FontColor?)FontColor.TextPrimary);
            builder.AddComponentParameter(18, "Weight", FontWeight.Bold);
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, Resource.PendingRisk)));
            builder.CloseComponent();

            // While the report loads, a 52px circular skeleton takes the place of the risk icon so
            // the layout does not shift when it arrives.
            if (_riskReport != null)
            {
                builder.OpenComponent<RiskIcon>(21);
                builder.AddComponentParameter(22, "IconPath", _riskReport.ReadIconPath);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudSkeleton>(23);
                builder.AddComponentParameter(24, "Height", "52px");
                builder.AddComponentParameter(25, "Width", "52px");
                builder.AddComponentParameter(26, "SkeletonType", SkeletonType.Circle);
                builder.AddComponentParameter(27, "Style", "min-height: 52px;");
                builder.CloseComponent();
            }

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, CssScope);
            // Each heading takes five sequence numbers (30 to 34), so the skeleton or value that
            // follows starts at 35 or 40.
            AddHeading(builder, 30, Resource.Title.ToUpper());
            if (_riskReport == null)
            {
                AddSkeleton(builder, 35, "36px");
            }
            else
            {
                // AddValue uses its sequence plus 0 to 8, here 40 to 48, which is why the markup
                // after this block starts at 49; the same spacing repeats at 62 and 84.
                AddValue(builder, 40, content => content.AddContent(45, _riskReport?.Title));
            }
            builder.CloseElement();
            builder.AddMarkupContent(49, "\r\n\r\n                    ");

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, CssScope);
            AddHeading(builder, 52, Resource.RiskCategory.ToUpper());
            if (_riskReport == null)
            {
                AddSkeleton(builder, 57, "36px");
            }
            else
            {
                AddValue(builder, 62, RenderRiskType);
            }
            builder.CloseElement();
            builder.AddMarkupContent(71, "\r\n\r\n                    ");

            builder.OpenElement(72, "div");
            builder.AddAttribute(73, CssScope);
            AddHeading(builder, 74, Resource.Description.ToUpper());
            if (_riskReport == null)
            {
                AddSkeleton(builder, 79, "36px");
            }
            else
            {
                // Whitespace-only or empty descriptions are shown as the NotSet resource text
                // instead of blank space.
                AddValue(builder, 84, content => content.AddContent(89,
                    !string.IsNullOrWhiteSpace(_riskReport.Description) ? _riskReport.Description : Resource.NotSet));
            }
            builder.CloseElement();
            builder.AddMarkupContent(93, "\r\n\r\n                    ");

            builder.OpenElement(94, "div");
            builder.AddAttribute(95, CssScope);
            AddHeading(builder, 96, Resource.Location.ToUpper());
            if (_riskReport == null)
            {
                // The map skeleton is 330px tall, while the text fields use 36px.
                AddSkeleton(builder, 101, "330px");
            }
            else
            {
                builder.OpenElement(106, "div");
                builder.AddAttribute(107, "class", "risk-map-container");
                builder.AddAttribute(108, CssScope);
                builder.OpenComponent<RiskMap>(109);
                builder.AddComponentParameter(110, "Property", _propertyLocationDto);
                builder.AddComponentParameter(111, "Risks", _risks);
                builder.AddComponentParameter(112, "SelectedRisk", _riskReport);
                builder.AddComponentParameter(113, "PropertyId", _propertyId);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();

            // With a null report the null-conditional comparison is false, so the images section
            // is skipped until the report loads, and also when the report has no images.
            if (_riskReport?.Images.Count > 0)
            {
                builder.OpenElement(114, "div");
                builder.AddAttribute(115, CssScope);
                AddHeading(builder, 116, Resource.SupportingImages.ToUpper());
                builder.AddMarkupContent(121, "\r\n                            ");
                builder.OpenComponent<ImageGallery>(122);
                builder.AddComponentParameter(123, "Images", _riskReport.Images);
                builder.AddComponentParameter(124, "IsReadOnly", true);
                builder.AddComponentParameter(125, "PopupHeader", Resource.SupportingImages);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.AddMarkupContent(126, "\r\n                ");

            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "buttons-container");
            builder.AddAttribute(129, CssScope);

            builder.OpenComponent<BrirobexButton>(130);
            builder.AddComponentParameter(131, "Type", ButtonType.Tertiary);
            builder.AddComponentParameter(132, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowDismissForm));
            builder.AddComponentParameter(133, "FullWidth", true);
            builder.AddAttribute(134, "ChildContent", (RenderFragment)(content => content.AddContent(135, Resource.Dismiss)));
            builder.CloseComponent();
            builder.AddMarkupContent(136, "\r\n                    ");

            builder.OpenComponent<BrirobexButton>(137);
            builder.AddComponentParameter(138, "Type", ButtonType.Primary);
            builder.AddComponentParameter(139, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Accept));
            builder.AddComponentParameter(140, "FullWidth", true);
            builder.AddAttribute(141, "ChildContent", (RenderFragment)(content => content.AddContent(142, Resource.Accept)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence to sequence+4; for example sequence 30 gives the component 30, Color 31,
        /// Weight 32, ChildContent 33 and the text 34 inside the fragment.
        /// </summary>
        static void AddHeading(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<BrirobexText>(sequence);
            builder.AddComponentParameter(sequence + 1, "Color", (FontColor?)FontColor.TextSecondary);
            builder.AddComponentParameter(sequence + 2, "Weight", FontWeight.SemiBold);
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 4, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Height is used both as the Height parameter and as a min-height style, so the
        /// placeholder keeps its size even if its container would shrink it.
        /// </summary>
        static void AddSkeleton(RenderTreeBuilder builder, int sequence, string height)
        {
            builder.OpenComponent<MudSkeleton>(sequence);
            builder.AddComponentParameter(sequence + 1, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(sequence + 2, "Height", height);
            builder.AddComponentParameter(sequence + 3, "Width", "100%");
            builder.AddComponentParameter(sequence + 4, "Style", $"min-height: {height};");
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the value text and then a divider, using sequence to sequence+8; sequence+5 is
        /// skipped, so callers must leave nine numbers free.
        /// </summary>
        static void AddValue(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenComponent<BrirobexText>(sequence);
            builder.AddComponentParameter(sequence + 1, "Color", (FontColor?)FontColor.TextPrimary);
            builder.AddComponentParameter(sequence + 2, "Size", FontSize.Small);
            builder.AddComponentParameter(sequence + 3, "Weight", FontWeight.SemiBold);
            builder.AddAttribute(sequence + 4, "ChildContent", content);
            builder.CloseComponent();
            builder.AddMarkupContent(sequence + 6, "\r\n                            ");
            builder.OpenComponent<MudDivider>(sequence + 7);
            builder.AddComponentParameter(sequence + 8, "Style", "border-color: var(--gray-200);");
            builder.CloseComponent();
        }

        void RenderRiskType(RenderTreeBuilder builder)
        {
            // Shows the description attached to the RiskType enum value rather than its
            // identifier.
            var riskType = _riskReport == null ? null : _riskReport.RiskType.GetDescriptionFromEnumValue();
            builder.AddContent(67, riskType);
        }

        /// <summary>
        /// Resets the view to the details form and clears the old report first, so reopening the
        /// dialog never shows a previous report while new data loads.
        /// </summary>
        public async Task Show(RiskSummaryModel riskSummary)
        {
            _showDismissForm = false;
            IsVisible = true;

            _loading = true;
            RiskSummary = riskSummary;
            _riskReport = null;

            // The first render shows the open dialog with skeletons; Task.Yield then lets that
            // render happen before the slower service calls start.
            await InvokeAsync(StateHasChanged);
            await Task.Yield();
            
            // The boundary is fetched first and the report second, and _riskReport is set only
            // after both have returned, so the map is never rendered without its property
            // location.
            _propertyLocationDto = await PropertyService.GetBoundary(riskSummary.PropertyId);

            var riskDto = await RiskReportService.GetRiskReport(riskSummary.PropertyId, riskSummary.Id);
            _riskReport = riskDto.ToModel();
            _risks = new List<BaseRiskModel> { _riskReport };
            // _propertyId is taken from riskSummary.PropertyId, and it is only passed to RiskMap.
            _propertyId = riskSummary.PropertyId;
            
            // The second StateHasChanged replaces the skeletons with the loaded values and ends
            // the loading state.
            _loading = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Receives the reason text from the dismiss form and sends it with the ids from the
        /// summary given to Show.
        /// </summary>
        async Task OnDismissClicked(string reason)
        {
            _loading = true;
            var dismissResult = await PropertyRiskReportService.DismissRiskReport(RiskSummary.PropertyId, RiskSummary.Id, reason);
            _loading = false;
            
            // If the service reports failure, no message appears and the dialog stays open on the
            // dismiss form.
            if (dismissResult)
            {
                Snackbar.Add(Resource.Dismissed, Severity.Success);

                // The parent is notified before IsVisible is cleared; because this handler comes
                // from an EventCallback bound to this component, the component re-renders when it
                // finishes and the dialog then closes.
                if (OnDismissed.HasDelegate)
                {
                    await OnDismissed.InvokeAsync();
                }

                IsVisible = false;
            }
        }

        /// <summary>
        /// Switches to the dismiss form; the explicit StateHasChanged re-renders even though the
        /// button's own event callback would also trigger one.
        /// </summary>
        async Task ShowDismissForm()
        {
            _showDismissForm = true;

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Called from the dismiss form's back button and returns to the details view without
        /// reloading the report.
        /// </summary>
        async Task ShowInitialForm()
        {
            _showDismissForm = false;

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// No loading indicator is set here, unlike dismissal, so the dialog stays interactive
        /// while the request runs.
        /// </summary>
        private async Task Accept()
        {
            var risk = await RiskReportService.AcceptRiskReport(RiskSummary.PropertyId, RiskSummary.Id);

            // A null result is treated as failure: the dialog stays open and no snackbar or
            // callback fires.
            if (risk is null)
            {
                return;
            }

            Snackbar.Add(Resource.Accepted, Severity.Success);

            // The dialog is hidden before the parent is notified, and the parent receives the id
            // of the accepted risk returned by the service rather than the id from the summary.
            IsVisible = false;
            await OnAccept.InvokeAsync(risk.Id);
        }
    }
}
