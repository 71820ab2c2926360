/*
 * Shows a confirmation dialog that lets the user undo a risk dismissal. A parent calls Show with
 * the dismissed risk summary, which stores the model and opens the dialog; pressing Undo closes
 * the dialog and hands that same model to UndoClicked. The body always shows the localized
 * subheading. When a dismissal reason exists, it also shows a read-only group with the reason and
 * a hint naming who dismissed the risk and when, in local time.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;

namespace Brirobex.WebBlazor.Components.Risks;

public class UndoDismissActionDialog : ComponentBase
{
    [Inject] private ISnackbar SnackBar { get; set; }

    [Inject] private IPropertyRiskReportService PropertyRiskReportService { get; set; }

    [Parameter]
    public EventCallback<DismissedRiskSummaryModel> UndoClicked { get; set; }

    /// <summary>
    /// Set only by Show and then used by the body, the hint and the undo callback, so all three
    /// describe the same dismissal.
    /// </summary>
    private DismissedRiskSummaryModel? _dismissedRiskSummaryModel = null;
    private bool _isVisible = false;

    /// <summary>
    /// Fills Resource.ByOnAtFormat with the dismisser's display name, the local date and the local
    /// time. A dismissal at 2:05 PM local time gives a time part like 2:05 PM, and with no model
    /// stored the hint is an empty string.
    /// </summary>
    private string DismissalHintText
    {
        get
        {
            if (_dismissedRiskSummaryModel != null)
            {
                var dateString = _dismissedRiskSummaryModel.DismissedOnUtc.ToLocalTime().ToString("dd MMM yyyy");
                var timeString = _dismissedRiskSummaryModel.DismissedOnUtc.ToLocalTime().ToString("h:mm tt");
                return string.Format(Resource.ByOnAtFormat, _dismissedRiskSummaryModel.DismissedBy.UserDisplayName,
                    dateString, timeString);
            }

            return "";
        }
    }

    /// <summary>
    /// Called through a component reference; InvokeAsync runs the re-render on the renderer's
    /// dispatcher, so Show works even when called from outside this component's own event handlers.
    /// </summary>
    public async Task Show(DismissedRiskSummaryModel riskSummaryModel)
    {
        _dismissedRiskSummaryModel = riskSummaryModel;
        _isVisible = true;
        await InvokeAsync(StateHasChanged);
    }

    private async Task OnUndoClicked()
    {
        // The dialog is hidden and re-rendered before the parent is notified, so it is already
        // closed while the parent handles the undo.
        _isVisible = false;
        await InvokeAsync(StateHasChanged);
        await UndoClicked.InvokeAsync(_dismissedRiskSummaryModel);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "b-xcwc922lm8");
        builder.OpenComponent<ConfirmActionDialog>(2);
        builder.AddComponentParameter(3, "IsVisible", _isVisible);
        // Lets the dialog close itself by writing the new visibility back into _isVisible.
        builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, isVisible => _isVisible = isVisible));
        builder.AddComponentParameter(5, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, OnUndoClicked));
        builder.AddComponentParameter(6, "ActionText", Resource.Undo);
        builder.AddComponentParameter(7, "ActionButtonType", Enums.ButtonType.Primary);
        builder.AddComponentParameter(8, "Heading", Resource.UndoDismiss);
        builder.AddComponentParameter(9, "ImageUrl", ImagePath.ChangeStatus.Item1);
        builder.AddComponentParameter(10, "HasCloseIcon", false);
        builder.AddComponentParameter(11, "WidthStyle", "max-width: 600px");
        builder.AddAttribute(12, "Body", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenElement(13, "p");
            bodyBuilder.AddAttribute(14, "class", "text-secondary body-1 font-regular text-center mb-4");
            bodyBuilder.AddAttribute(15, "b-xcwc922lm8");
            // Wrapped in a MarkupString, so any HTML tags in the localized subheading display as
            // elements.
            bodyBuilder.AddContent(16, new MarkupString(Resource.UndoDismissDialogSubHeading));
            bodyBuilder.CloseElement();

            // A dismissal with no reason text shows only the subheading, which also leaves out the
            // hint with the dismisser and time.
            if (!string.IsNullOrWhiteSpace(_dismissedRiskSummaryModel.DismissReason))
            {
                bodyBuilder.OpenComponent<OpInputGroup>(17);
                bodyBuilder.AddComponentParameter(18, "Class", "dismissal-reason-group");
                bodyBuilder.AddComponentParameter(19, "Label", Resource.DismissalReason);
                bodyBuilder.AddComponentParameter(20, "Hint", DismissalHintText);
                bodyBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(groupBuilder =>
                {
                    groupBuilder.OpenComponent<OpInputSlot>(22);
                    groupBuilder.AddComponentParameter(23, "Class", "dismissal-reason-border");
                    groupBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(slotBuilder =>
                    {
                        slotBuilder.OpenElement(25, "p");
                        slotBuilder.AddAttribute(26, "class", "text-primary body-2 font-regular");
                        slotBuilder.AddAttribute(27, "b-xcwc922lm8");
                        slotBuilder.AddContent(28, _dismissedRiskSummaryModel.DismissReason);
                        slotBuilder.CloseElement();
                    }));
                    groupBuilder.CloseComponent();
                }));
                bodyBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
