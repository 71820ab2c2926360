/*
 * Shows a dialog for picking other properties to copy a risk to, and hands that choice to the
 * parent page through RiskCopyEventCallback instead of copying anything itself. The parent calls
 * Show with a risk. Show loads candidate properties for CompanyId, removes the risk's own
 * property, clears any earlier selection and makes the dialog visible. The rendered body shows the
 * risk card, a warning and a multi-select search bound to the selection list. The copy button
 * stays disabled until something is selected, and CopyAction then raises the callback, resets the
 * selection and hides the dialog.
 */
using Blazor.Cropper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Risks;

public class CopyRiskDialog : ComponentBase
{
    [Inject]
    private IPropertyRiskService PropertyRiskService { get; set; } = null!;

    [Inject]
    private IRisksService RisksService { get; set; } = null!;

    [Inject]
    private IPropertyService PropertyService { get; set; } = null!;

    /// <summary>
    /// The dialog sets this itself in Show, CopyAction and IsVisibleChanged, so it opens only after
    /// Show runs and closes without the parent's help.
    /// </summary>
    [Parameter]
    public bool IsVisible { get; set; } = false;

    /// <summary>
    /// Must hold the right company before Show is called, because Show passes it to the
    /// property-risk service to fetch candidate properties.
    /// </summary>
    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public EventCallback<RiskCopyModel> RiskCopyEventCallback { get; set; }

    /// <summary>
    /// Stays null until Show runs, but the Body fragment reads it with the null-forgiving operator,
    /// so the body must not render before Show has been called.
    /// </summary>
    private RiskSummaryModel? _riskModel;
    private string? _imageSrc;
    private string? _imageAlt;

    /// <summary>
    /// Each reset and each child update replaces this list with a new instance rather than clearing
    /// it in place.
    /// </summary>
    private List<PropertyTextDto> _selectedPropertiesList = new List<PropertyTextDto>();

    private List<PropertyTextDto> _propertiesAvailableForCopy = new List<PropertyTextDto>();

    /// <summary>
    /// Used both to disable the copy button and to guard CopyAction, so an empty selection can
    /// never reach the callback.
    /// </summary>
    private bool HasSelectedProperties { get { return _selectedPropertiesList.Count > 0; } }

    /// <summary>
    /// Each sequence number is a fixed constant tied to its position in the tree, which Blazor's
    /// diffing relies on across renders; new builder calls need fresh numbers, and the gaps between
    /// numbers do no harm.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<BaseDialog>(2);
        builder.AddComponentParameter(3, "IsVisible", IsVisible);
        // Sends the dialog's own close signal to IsVisibleChanged, so closing it from BaseDialog
        // also clears IsVisible here.
        builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(5, "Loading", false);
        builder.AddAttribute(6, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(7, "div");
            body.AddAttribute(8, "class", "px-10 pb-8");
            body.AddAttribute(9, "style", "max-width: 700px");

            body.OpenComponent<BrirobexText>(11);
            body.AddComponentParameter(12, "Size", FontSize.H4);
            body.AddComponentParameter(13, "Color", (FontColor?)FontColor.PrimaryDark);
            body.AddComponentParameter(14, "Weight", FontWeight.Bold);
            body.AddComponentParameter(15, "Class", "text-center");
            body.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, Resource.CopyRiskDialogHeading)));
            body.CloseComponent();

            body.OpenComponent<BrirobexText>(19);
            body.AddComponentParameter(20, "Size", FontSize.Body1);
            body.AddComponentParameter(21, "Color", (FontColor?)FontColor.Primary);
            body.AddComponentParameter(22, "Class", "mt-4 mb-4 text-center");
            body.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(24, Resource.CopyRiskDialogSubHeading)));
            body.CloseComponent();

            body.OpenComponent<IconCard>(26);
            body.AddComponentParameter(27, "Heading", _riskModel!.Title);
            body.AddComponentParameter(28, "SubHeading", _riskModel!.Type.GetLocalizedDescription());
            body.AddComponentParameter(29, "ImgSrc", _imageSrc);
            body.AddComponentParameter(30, "ImgAlt", _imageAlt);
            body.AddComponentParameter(31, "Class", "mb-4");
            body.CloseComponent();

            body.OpenElement(33, "div");
            body.AddAttribute(34, "class", "copy-warning-card");
            body.OpenElement(36, "div");
            body.AddAttribute(37, "class", "copy-warning-icon-circle");
            body.OpenElement(39, "div");
            body.AddAttribute(40, "class", "icon-inverse-primary icon-sm icon2-warning");
            body.CloseElement();
            body.CloseElement();
            body.OpenElement(43, "p");
            body.AddAttribute(44, "class", "body-2 font-regular copy-warning-text");
            body.AddContent(46, Resource.CopyRiskWarning);
            body.CloseElement();
            body.CloseElement();

            body.OpenComponent<MultiplePropertySearch>(48);
            body.AddComponentParameter(49, "Properties", _propertiesAvailableForCopy);
            body.AddComponentParameter(50, "SelectedPropertiesList", _selectedPropertiesList);
            // Two-way binding: the child replaces the field with its new list. The callback's
            // receiver is this component, so it re-renders and re-evaluates the button's Disabled
            // state.
            body.AddComponentParameter(51, "SelectedPropertiesListChanged", EventCallback.Factory.Create<List<PropertyTextDto>>(this, value => _selectedPropertiesList = value));
            body.CloseComponent();

            body.OpenElement(53, "div");
            body.AddAttribute(54, "class", "d-flex gap-6 mt-12 justify-center");
            body.OpenComponent<BrirobexButton>(56);
            body.AddComponentParameter(57, "Type", ButtonType.TertiaryBlue);
            body.AddComponentParameter(58, "Size", ButtonSize.Lg);
            body.AddComponentParameter(59, "ButtonClass", "w100");
            body.AddComponentParameter(60, "Class", "dialog-button");
            body.AddComponentParameter(61, "Disabled", !HasSelectedProperties);
            body.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyAction));
            body.AddAttribute(63, "ChildContent", (RenderFragment)(content => content.AddContent(64, Resource.CopyRisk)));
            body.CloseComponent();
            body.CloseElement();

            body.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Must be awaited by the caller. The final InvokeAsync(StateHasChanged) is needed because Show
    /// is called from outside this component's own event handlers, so no re-render would happen on
    /// its own.
    /// </summary>
    public async Task Show(RiskSummaryModel riskModel)
    {
        _riskModel = riskModel;
        (_imageSrc, _imageAlt) = ImagePath.GetRiskIconImagePath(riskModel.Type);

        var excludedProperty = riskModel.PropertyId;
        var propertiesUserHasRoleFor = await PropertyRiskService.GetPropertiesForRiskCopy(CompanyId);
        // Example: if the service returns properties with Id 1, 2 and 3 and the risk's PropertyId
        // is 2, the search offers only 1 and 3.
        _propertiesAvailableForCopy = propertiesUserHasRoleFor.Where(p => p.Id != excludedProperty).ToList();
        // Drops a selection left over from an earlier open, so reopening starts empty and the
        // button starts disabled.
        _selectedPropertiesList = new List<PropertyTextDto>();

        IsVisible = true;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Does nothing unless a parent has subscribed and at least one property is selected.
    /// </summary>
    private async Task CopyAction()
    {
        if (RiskCopyEventCallback.HasDelegate && HasSelectedProperties)
        {
            //Invoke the copy action on the risk page
            RiskCopyModel copyModel = new()
            {
                Risk = _riskModel!,
                PropertIdsToCopyTo = _selectedPropertiesList.Select(d => d.Id).ToList()
            };

            // Awaited before the reset below. If the parent's handler throws, the dialog stays
            // open and keeps the selection.
            await RiskCopyEventCallback.InvokeAsync(copyModel);

            _selectedPropertiesList = new List<PropertyTextDto>();
            IsVisible = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Only a false value is acted on; opening always goes through Show.
    /// </summary>
    private async Task IsVisibleChanged(bool isVisible)
    {
        if (isVisible == false)
        {
            IsVisible = false;
            await InvokeAsync(StateHasChanged);
        }
    }
}
