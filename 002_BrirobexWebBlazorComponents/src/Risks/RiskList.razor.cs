/*
 * Renders the risk list for one property with two visibility switches, loading placeholders and a
 * copy dialog, and keeps the selection and switch state in two-way sync with the parent through
 * the matching ...Changed callbacks. OnInitializedAsync loads the active company's properties that
 * can receive a copied risk. OnParametersSet refilters that cached list whenever PropertyId
 * changes, so the current property is left out of the copy targets. A row's copy action stores the
 * risk in _riskToCopy and opens the dialog, whose CopyFunc later sends that risk and the chosen
 * property ids to the risk service. Clicking a row selects the risk and navigates to its page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Risks;

public class RiskList : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to each of the three elements this component opens itself,
    /// not to the child components it renders.
    /// </summary>
    private const string ScopeAttribute = "b-q4r8rusi6n";

    [Parameter] public List<BaseRiskModel> Risks { get; set; } = [];

    [Parameter] public long PropertyId { get; set; }

    private BaseRiskModel? _selectedRisk;
    [Parameter] public bool Loading { get; set; }

    [Parameter]
    public BaseRiskModel? SelectedRisk
    {
        get => _selectedRisk;
        set
        {
            // Returning early on an equal value stops the parent's binding, which echoes the value
            // back into this parameter, from raising SelectedRiskChanged a second time.
            if (_selectedRisk == value) return;
            _selectedRisk = value;
            SelectedRiskChanged.InvokeAsync(value);
        }
    }

    [Parameter] public EventCallback<BaseRiskModel?> SelectedRiskChanged { get; set; }

    private bool _showRisks;
    [Parameter]
    public bool ShowRisks
    {
        get => _showRisks;
        set
        {
            if (value == _showRisks) return;
            _showRisks = value;
            // Keeps at least one switch on: turning ShowRisks off while reports are off turns
            // reports on first. For example, (true, false) turned off gives (false, true), raising
            // ShowRiskReportsChanged(true) before ShowRisksChanged(false). The nested setter
            // receives true, so it cannot call back into this one.
            if (!value && !ShowRiskReports) ShowRiskReports = true;
            ShowRisksChanged.InvokeAsync(value);
        }
    }

    [Parameter] public EventCallback<bool> ShowRisksChanged { get; set; }

    private bool _showRiskReports;
    [Parameter]
    public bool ShowRiskReports
    {
        get => _showRiskReports;
        set
        {
            if (value == _showRiskReports) return;
            // Mirrors ShowRisks' rule, except that ShowRisks is forced on before _showRiskReports
            // is stored. ShowRisks' setter receives true here, so it does not recurse back.
            if (!value && !ShowRisks) ShowRisks = true;
            _showRiskReports = value;
            ShowRiskReportsChanged.InvokeAsync(value);
        }
    }

    [Parameter] public EventCallback<bool> ShowRiskReportsChanged { get; set; }
    [Parameter] public EventCallback<RiskModel> EditRiskClicked { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private IPropertyRiskService PropertyRiskService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The copy dialog is always in the tree and only IsVisible toggles it. Its CopyFunc and
        // Properties rely on state set by OpenCopyDialog and OnInitializedAsync.
        builder.OpenComponent<CopyToOtherPropertiesDialog>(0);
        builder.AddComponentParameter(1, "Heading", Resource.CopyRisk);
        builder.AddComponentParameter(2, "Subheading", Resource.CopyRiskSubHeading);
        builder.AddComponentParameter(3, "WarningText", Resource.CopyRiskWarning);
        builder.AddComponentParameter(4, "CopyFunc", new Func<IEnumerable<PropertyTextDto>, Task<bool>>(CopyToOtherProperties));
        builder.AddComponentParameter(5, "Properties", _propertiesExceptSelf);
        builder.AddComponentParameter(6, "NoPropertiesText", Resource.NoPropertiesForRiskCopy);
        builder.AddComponentParameter(7, "IsVisible", _copyDialogVisible);
        // Lets the dialog close itself by writing false back into _copyDialogVisible. The callback
        // targets this component, so the component re-renders after the write.
        builder.AddComponentParameter(8, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _copyDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "d-flex flex-column overflow-y-auto w100 h100 gap-4");
        builder.AddAttribute(12, ScopeAttribute);

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "no-print d-flex flex-row gap-2 align-center mx-3");
        builder.AddAttribute(15, ScopeAttribute);

        builder.OpenComponent<MudSwitch<bool>>(16);
        builder.AddComponentParameter(17, "Label", Resource.ShowRisks);
        builder.AddComponentParameter(18, "Color", Color.Primary);
        builder.AddComponentParameter(19, "Value", ShowRisks);
        // Assigns through the ShowRisks setter, so the at-least-one rule and ShowRisksChanged also
        // apply to switch clicks.
        builder.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => ShowRisks = value));
        builder.CloseComponent();

        builder.OpenComponent<MudSwitch<bool>>(22);
        builder.AddComponentParameter(23, "Label", Resource.ShowReportedRisks);
        builder.AddComponentParameter(24, "Color", Color.Primary);
        builder.AddComponentParameter(25, "Value", ShowRiskReports);
        builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => ShowRiskReports = value));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<MudDivider>(28);
        builder.AddComponentParameter(29, "Class", "mx-3 flex-grow-0");
        builder.AddComponentParameter(30, "Style", "background-color: var(--web-gray-200);");
        builder.CloseComponent();

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "d-flex flex-column overflow-y-auto");
        builder.AddAttribute(34, ScopeAttribute);

        if (Loading)
        {
            // Three fixed 120px placeholders stand in for rows while Loading is true. The sequence
            // numbers repeat on each iteration, which the renderer allows inside loops.
            for (var i = 0; i < 3; i++)
            {
                builder.OpenComponent<MudSkeleton>(35);
                builder.AddComponentParameter(36, "SkeletonType", SkeletonType.Rectangle);
                builder.AddComponentParameter(37, "Width", "100%");
                builder.AddComponentParameter(38, "Height", "120px");
                builder.AddComponentParameter(39, "Class", "rounded-lg my-1");
                builder.CloseComponent();
            }
        }
        else
        {
            // Renders one RiskListItem and one divider per risk, in list order. No key is set, so
            // rows are matched by position between renders.
            foreach (var risk in Risks)
            {
                builder.OpenComponent<RiskListItem>(40);
                builder.AddComponentParameter(41, "Risk", risk);
                builder.AddComponentParameter(42, "OnClicked", EventCallback.Factory.Create<BaseRiskModel>(this, new Action<BaseRiskModel>(OnClicked)));
                // The cast yields null for report rows, but RiskListItem shows the edit and copy
                // menu only for a RiskModel, so these two callbacks are reached only from
                // RiskModel rows.
                builder.AddComponentParameter(43, "OnCopyRiskClicked", EventCallback.Factory.Create(this, () => OpenCopyDialog(risk as RiskModel)));
                builder.AddComponentParameter(44, "OnEditRiskClicked", EventCallback.Factory.Create(this, () => EditRiskClicked.InvokeAsync(risk as RiskModel)));
                builder.CloseComponent();

                builder.OpenComponent<MudDivider>(46);
                builder.AddComponentParameter(47, "Style", "width: 95%;background-color: var(--web-gray-200);margin: 0 auto;");
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Without an active company, both property lists stay empty and the dialog has no targets
        // to offer.
        var activeCompanyId = (await UserService.GetLoggedInUserAsync(false)).ActiveCompanyId;

        if (activeCompanyId.HasValue)
        {
            var properties = await PropertyRiskService.GetPropertiesForRiskCopy(activeCompanyId.Value);
            // A null result from the service is treated as an empty list.
            _propertiesAvailableForCopy = properties ?? [];
            // Leaves out the property being viewed, so a risk is not offered for copying onto its
            // own property.
            _propertiesExceptSelf = _propertiesAvailableForCopy.Where(p => p.Id != PropertyId).ToList();
        }
    }

    private List<PropertyTextDto> _propertiesAvailableForCopy = [];
    private List<PropertyTextDto> _propertiesExceptSelf = [];
    private long _propertyId;

    protected override void OnParametersSet()
    {
        // ComponentBase calls this only after OnInitializedAsync has finished. On first load it
        // therefore refilters the already loaded list and records the id. Later, a changed
        // PropertyId refilters the cached company list without another service call.
        if (_propertyId != PropertyId)
        {
            _propertiesExceptSelf = _propertiesAvailableForCopy.Where(p => p.Id != PropertyId).ToList();
            _propertyId = PropertyId;
        }
    }

    private async Task<bool> CopyToOtherProperties(IEnumerable<PropertyTextDto> selectedProperties)
    {
        // With no risk chosen, or a risk that has no Id, the dialog gets false and the service is
        // never called.
        if (_riskToCopy?.Id is null) return false;

        // Copies the risk from the current PropertyId to every selected property id and passes the
        // service's bool back to the dialog.
        return await PropertyRiskService.CopyRiskToProperties(
            PropertyId,
            _riskToCopy.Id.Value,
            selectedProperties.Select(p => p.Id)
        );
    }

    private bool _copyDialogVisible;
    private RiskModel? _riskToCopy;

    private void OpenCopyDialog(RiskModel risk)
    {
        // The risk is stored before the dialog opens, because CopyToOtherProperties reads
        // _riskToCopy only when the dialog later calls it.
        _riskToCopy = risk;
        _copyDialogVisible = true;
    }

    private void OnClicked(BaseRiskModel risk)
    {
        // Assigns through the setter, so SelectedRiskChanged fires when the clicked risk differs
        // from the current selection.
        SelectedRisk = risk;
        // Takes the Id from _selectedRisk, which now holds the clicked risk. Any other
        // BaseRiskModel subtype, or a null Id, gives null and so no navigation.
        var id = risk switch
        {
            RiskModel => ((RiskModel?)_selectedRisk)?.Id,
            RiskReportModel => ((RiskReportModel?)_selectedRisk)?.Id,
            _ => null
        };
        if (id is not null)
            NavigationManager.NavigateTo(PageUrls.Properties.Risks(PropertyId, id), false, false);
    }
}
