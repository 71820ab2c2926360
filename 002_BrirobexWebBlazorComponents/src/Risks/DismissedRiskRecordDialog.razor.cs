/*
 * Shows a dismissed risk in a modal dialog whose markup is built by hand with a RenderTreeBuilder.
 * A parent opens it by calling Show with a summary. Show makes the dialog visible in a loading
 * state, fetches the property boundary and the full risk report, then renders again. Header,
 * reason, title and category come from the summary, while description, map and images come from
 * the fetched report. The undo button hides the dialog and hands the summary back to the parent
 * through DismissClicked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Risks;

public class DismissedRiskRecordDialog : ComponentBase
{
    /// <summary>
    /// Two-way bound to EmptyBaseDialog, so it is changed both by Show and by the dialog reporting
    /// its own close.
    /// </summary>
    private bool _isVisible;
    /// <summary>
    /// Full report fetched in Show; it stays null until that fetch finishes, and the render path
    /// uses that null to pick loading placeholders.
    /// </summary>
    private RiskReportModel _riskRecord;
    private DismissedRiskSummaryModel _dismissedRiskSummaryModel;
    private PropertyLocationDto _propertyLocationDto;
    private long _propertyId;
    private bool _loading;
    /// <summary>
    /// Risks handed to RiskMap; Show replaces it with a one-item list holding only the fetched
    /// record.
    /// </summary>
    private List<BaseRiskModel> _risks = new List<BaseRiskModel>();
    /// <summary>
    /// Raised with the current summary when the user presses Undo Dismiss; the parent is expected
    /// to perform the actual undo.
    /// </summary>
    [Parameter] public EventCallback<DismissedRiskSummaryModel> DismissClicked { get; set; }

    [Inject] private IPropertyService PropertyService { get; set; }

    [Inject] private IPropertyRiskReportService RiskReportService { get; set; }

    /// <summary>
    /// Falls back to an empty string so RiskIcon gets no path before a summary has been supplied.
    /// </summary>
    private string RiskImageSrc =>
        _dismissedRiskSummaryModel != null ? ImagePath.GetRiskIconImagePath(_dismissedRiskSummaryModel.Type).Src : "";

    /// <summary>
    /// Fills Resource.ByOnAtFormat with three values: the dismisser's display name, the local date
    /// as "dd MMM yyyy" (two-digit day, short month, four-digit year) and the local time as "h:mm
    /// tt" (12-hour clock, no leading zero, AM/PM designator).
    /// </summary>
    private string DismissalHintText =>
        _dismissedRiskSummaryModel != null
            ? string.Format(Resource.ByOnAtFormat, _dismissedRiskSummaryModel.DismissedBy.UserDisplayName, _dismissedRiskSummaryModel.DismissedOnUtc.ToLocalTime().ToString("dd MMM yyyy"),
                _dismissedRiskSummaryModel.DismissedOnUtc.ToLocalTime().ToString("h:mm tt"))
            : "";

    /// <summary>
    /// Wraps everything in EmptyBaseDialog; the numbers are fixed sequence IDs that Blazor uses to
    /// diff renders, so each call site must keep its own literal.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<EmptyBaseDialog>(1);
        builder.AddComponentParameter(2, "IsVisible", _isVisible);
        // Writes the dialog's own visibility changes back into _isVisible, so the next render does
        // not reopen a dialog the user has closed.
        builder.AddComponentParameter(3, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, isVisible => { _isVisible = isVisible; }));
        builder.AddComponentParameter(4, "ContentClass", "dialog");
        builder.AddComponentParameter(5, "MobileFullScreen", true);
        builder.AddComponentParameter(6, "Loading", _loading);
        // The dialog body is a separate fragment, so its sequence numbers start again at 0 inside
        // BuildDialogContent.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "form");

        builder.OpenComponent<BrirobexText>(4);
        builder.AddComponentParameter(5, "Size", FontSize.H6);
        builder.AddComponentParameter(6, "Color", (FontColor?)FontColor.TextPrimary);
        builder.AddComponentParameter(7, "Weight", FontWeight.SemiBold);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.DismissedRisk)));
        builder.CloseComponent();

        // A blank or whitespace-only reason hides both the reason group and the divider after it.
        if (!string.IsNullOrWhiteSpace(_dismissedRiskSummaryModel.DismissReason))
        {
            builder.OpenComponent<OpInputGroup>(9);
            builder.AddComponentParameter(10, "Label", Resource.DismissalReason);
            builder.AddComponentParameter(11, "Hint", DismissalHintText);
            // Nested fragments each restart their sequence numbering at 0, independent of the
            // outer builder.
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<OpInputSlot>(0);
                group.AddComponentParameter(1, "Class", "dismissal-reason-border");
                group.AddAttribute(2, "ChildContent", (RenderFragment)(slot =>
                {
                    slot.OpenElement(0, "p");
                    slot.AddAttribute(1, "class", "text-primary body-2 font-regular");
                    slot.AddContent(2, _dismissedRiskSummaryModel.DismissReason);
                    slot.CloseElement();
                }));
                group.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudDivider>(13);
            builder.AddComponentParameter(14, "Style", "border-color: var(--gray-200);");
            builder.CloseComponent();
        }

        builder.OpenComponent<RiskIcon>(15);
        builder.AddComponentParameter(16, "IconPath", RiskImageSrc);
        builder.CloseComponent();

        builder.OpenElement(17, "div");
        builder.OpenElement(18, "p");
        builder.AddAttribute(19, "class", "text-secondary body-2 font-medium");
        builder.AddContent(20, Resource.Title.ToUpper());
        builder.CloseElement();
        builder.OpenElement(21, "p");
        builder.AddAttribute(22, "class", "text-primary subtitle-2 font-medium");
        builder.AddContent(23, _dismissedRiskSummaryModel.Title);
        builder.CloseElement();
        builder.OpenComponent<MudDivider>(24);
        builder.AddComponentParameter(25, "Style", "border-color: var(--gray-200);");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(26, "div");
        builder.OpenElement(27, "p");
        builder.AddAttribute(28, "class", "text-secondary body-2 font-medium");
        builder.AddContent(29, Resource.RiskCategory.ToUpper());
        builder.CloseElement();
        builder.OpenElement(30, "p");
        builder.AddAttribute(31, "class", "text-primary subtitle-2 font-medium");
        // Category text is the localized description of the summary's risk type enum.
        builder.AddContent(32, BriroBex.Portable.Common.EnumExtensions.EnumExtensions.GetLocalizedDescription(_dismissedRiskSummaryModel.Type));
        builder.CloseElement();
        builder.OpenComponent<MudDivider>(33);
        builder.AddComponentParameter(34, "Style", "border-color: var(--gray-200);");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(35, "div");
        builder.OpenElement(36, "p");
        builder.AddAttribute(37, "class", "text-secondary body-2 font-medium");
        builder.AddContent(38, Resource.Description.ToUpper());
        builder.CloseElement();
        builder.OpenElement(39, "p");
        builder.AddAttribute(40, "class", "text-primary subtitle-2 font-medium");
        // Null-conditional access leaves the description empty while the report is still loading.
        builder.AddContent(41, _riskRecord?.Description);
        builder.CloseElement();
        builder.OpenComponent<MudDivider>(42);
        builder.AddComponentParameter(43, "Style", "border-color: var(--gray-200);");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(44, "div");
        builder.OpenElement(45, "p");
        builder.AddAttribute(46, "class", "text-secondary body-2 font-medium");
        builder.AddContent(47, Resource.Location.ToUpper());
        builder.CloseElement();
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "risk-map-container");
        // A fixed 330px skeleton holds the map's space until the report arrives, so the layout
        // does not jump when RiskMap appears.
        if (_riskRecord == null)
        {
            builder.OpenComponent<MudSkeleton>(50);
            builder.AddComponentParameter(51, "Height", "330px");
            builder.AddComponentParameter(52, "Width", "100%");
            builder.AddComponentParameter(53, "Style", "min-height: 330px;");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<RiskMap>(54);
            builder.AddComponentParameter(55, "Property", _propertyLocationDto);
            builder.AddComponentParameter(56, "Risks", _risks);
            // The single record is both the only risk in the list and the selected one, so the map
            // centres on this risk alone.
            builder.AddComponentParameter(57, "SelectedRisk", (BaseRiskModel)_riskRecord);
            builder.AddComponentParameter(58, "PropertyId", _propertyId);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        // While _riskRecord is null the left side is a null int?, and null > 0 is false, so the
        // gallery stays hidden during loading and when a report has no images.
        if (_riskRecord?.Images.Count > 0)
        {
            builder.OpenElement(59, "div");
            builder.OpenComponent<BrirobexText>(60);
            builder.AddComponentParameter(61, "Color", (FontColor?)FontColor.TextSecondary);
            builder.AddAttribute(62, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.SupportingImages.ToUpper())));
            builder.CloseComponent();
            builder.OpenComponent<ImageGallery>(63);
            // The gallery is read-only because a dismissed risk's images are only viewed here,
            // never edited.
            builder.AddComponentParameter(64, "Images", (IList<ImageDto>)_riskRecord.Images);
            builder.AddComponentParameter(65, "IsReadOnly", true);
            builder.AddComponentParameter(66, "PopupHeader", Resource.SupportingImages);
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Closes the form div, which leaves the button container below as a sibling outside the
        // scrolling form content.
        builder.CloseElement();

        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "buttons-container");
        builder.OpenComponent<BrirobexButton>(69);
        builder.AddComponentParameter(70, "Type", ButtonType.Tertiary);
        // A callback created with this as receiver makes this component re-render after the
        // handler runs, which is when the hide in OnUndoDismissClicked takes effect.
        builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnUndoDismissClicked));
        builder.AddComponentParameter(72, "FullWidth", true);
        builder.AddAttribute(73, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.UndoDismiss)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Opens the dialog for one dismissed risk, first showing it in a loading state and then
    /// loading the data the map and description need.
    /// </summary>
    public async Task Show(DismissedRiskSummaryModel dismissedRiskSummaryModel)
    {
        _loading = true;
        _isVisible = true;
        // The first render shows the dialog with Loading true before the two service calls start;
        // InvokeAsync lets callers outside the renderer's context call Show.
        await InvokeAsync(StateHasChanged);
        _dismissedRiskSummaryModel = dismissedRiskSummaryModel;
        // The boundary and the report are fetched one after the other, so the dialog stays loading
        // until both calls have returned.
        _propertyLocationDto = await PropertyService.GetBoundary(dismissedRiskSummaryModel.PropertyId);
        var riskRecord = await RiskReportService.GetRiskReport(dismissedRiskSummaryModel.PropertyId, dismissedRiskSummaryModel.Id);
        // Turns the service DTO into the model type that the map and the gallery use.
        _riskRecord = riskRecord.ToModel();
        // Capacity 1 matches the single risk this dialog ever shows.
        _risks = new List<BaseRiskModel>(1) { _riskRecord };
        _propertyId = dismissedRiskSummaryModel.PropertyId;
        // Clearing the loading flag and rendering again swaps the skeleton for RiskMap and shows
        // the description and images.
        _loading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Hides the dialog before notifying the parent, so it is already closed whatever the parent
    /// does with the undo.
    /// </summary>
    private async Task OnUndoDismissClicked()
    {
        _isVisible = false;
        // The parent receives the summary model, not the fetched report, so only the summary's
        // fields identify which risk to restore.
        await DismissClicked.InvokeAsync(_dismissedRiskSummaryModel);
    }
}
