/*
 * Renders the filter bar for a risks table and writes each user change back into the shared Filter
 * object. Each input is bound to one Filter field, and its handler sets that field on the same
 * instance and then raises FilterChanged with it, so the parent receives the mutated object
 * itself. The property selector keeps its own list of chosen models, seeded once at initialization
 * from Filter.PropertyIds, and a skeleton stands in for it until the property list is supplied. A
 * funnel button toggles a CSS class on the root element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums.Risks;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Risks;

public class RiskTableFilter : ComponentBase
{
    /// <summary>
    /// Every input reads its current value from Filter and the handlers modify it in place, so it
    /// has to be non-null before the first render.
    /// </summary>
    [Parameter]
    public Models.Risks.RisksFilterModel Filter { get; set; }

    [Parameter]
    public EventCallback<Models.Risks.RisksFilterModel> FilterChanged { get; set; }

    /// <summary>
    /// A null list makes the property selector slot render a skeleton instead of the select.
    /// </summary>
    [Parameter]
    public List<PropertyNameAndConnectionModel> PropertyNameAndConnectionModels { get; set; }

    /// <summary>
    /// Filter stores only property ids, while the select needs the model objects themselves; this
    /// list supplies those models to it.
    /// </summary>
    private List<PropertyNameAndConnectionModel> _selectedProperties = new();

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Keeps only models whose Id is in Filter.PropertyIds. With models 1, 2 and 3 and saved
        // ids 2 and 5, the selection is model 2 alone, though Filter still holds both ids. A null
        // models list yields an empty selection.
        _selectedProperties = PropertyNameAndConnectionModels?.Where(p => Filter.PropertyIds.Contains(p.Id)).ToList() ?? new();
    }

    private bool _isFilterVisible = false;

    /// <summary>
    /// Flips only the local flag; the callback created with this component as receiver re-renders
    /// it, and the root class then gains or loses is-filters-visible.
    /// </summary>
    private void ToggleFilter()
    {
        _isFilterVisible = !_isFilterVisible;
    }

    /// <summary>
    /// Like the handlers after it, this sets one Filter field and then raises FilterChanged with
    /// the same instance, so the parent sees the field already updated.
    /// </summary>
    private void OnRiskSeverityFiltersChanged(List<RiskSeverity> severityRatings)
    {
        Filter.SeverityRatings = severityRatings;
        FilterChanged.InvokeAsync(Filter);
    }

    private void OnSearchFilterChanged(string searchText)
    {
        Filter.SearchText = searchText;
        FilterChanged.InvokeAsync(Filter);
    }

    private void OnDateRangeFilterChanged(MudBlazor.DateRange dateRange)
    {
        Filter.DateRange = dateRange;
        FilterChanged.InvokeAsync(Filter);
    }

    /// <summary>
    /// The local model list and Filter.PropertyIds are both replaced from the same input, which
    /// keeps the displayed selection and the saved ids in step.
    /// </summary>
    private void OnPropertiesChanged(List<PropertyNameAndConnectionModel> propertyNameModels)
    {
        _selectedProperties = propertyNameModels;
        Filter.PropertyIds = propertyNameModels.Select(p => p.Id).ToList();
        FilterChanged.InvokeAsync(Filter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // When the filters are hidden the class is "risks-table-filters " with a trailing space;
        // when they are visible, is-filters-visible is appended.
        builder.AddAttribute(1, "class", "risks-table-filters " + (_isFilterVisible ? "is-filters-visible" : ""));
        // Scoped CSS attribute that links elements to this component's isolated styles; each plain
        // element below carries it, but the child components do not.
        builder.AddAttribute(2, "b-2676o7o6df");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "risks-table-filters-search");
        builder.AddAttribute(5, "style", "min-width: 12.5rem;");
        builder.AddAttribute(6, "b-2676o7o6df");
        builder.OpenComponent<BrirobexInput<string>>(7);
        builder.AddComponentParameter(8, "MaxLength", 75);
        builder.AddComponentParameter(9, "Value", Filter.SearchText);
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSearchFilterChanged));
        builder.AddComponentParameter(11, "DebounceInterval", TextFieldConstants.RegularDebounceInterval);
        builder.AddComponentParameter(12, "Placeholder", Resource.SearchRisks);
        builder.AddComponentParameter(13, "Immediate", true);
        builder.AddComponentParameter(14, "Clearable", true);
        builder.AddComponentParameter(15, "Icon", "icon-search-sm");
        builder.AddComponentParameter(16, "Label", Resource.Search);
        builder.AddComponentParameter(17, "FullWidth", true);
        builder.CloseComponent();
        builder.AddMarkupContent(18, "\r\n        ");
        builder.OpenComponent<BrirobexIconButton>(19);
        builder.AddComponentParameter(20, "Icon", "icon-filter-funnel-01");
        builder.AddComponentParameter(21, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create(this, ToggleFilter));
        builder.AddComponentParameter(23, "Class", "risks-table-filter-icon-button");
        builder.AddComponentParameter(24, "ButtonClass", "border-none");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(25, "\r\n\r\n    ");

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "Class", "risks-table-filters-date-range risks-table-filters-filter");
        builder.AddAttribute(28, "b-2676o7o6df");
        builder.OpenComponent<DateRangePicker>(29);
        builder.AddComponentParameter(30, "DateRange", Filter.DateRange);
        builder.AddComponentParameter(31, "DateRangeChanged", EventCallback.Factory.Create<MudBlazor.DateRange>(this, OnDateRangeFilterChanged));
        builder.AddComponentParameter(32, "Label", Resource.DateReported);
        builder.AddComponentParameter(33, "StartPlaceholder", Resource.From);
        builder.AddComponentParameter(34, "EndPlaceholder", Resource.To);
        builder.AddComponentParameter(35, "Clearable", true);
        builder.AddComponentParameter(36, "ShowDash", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n\r\n    ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "risks-table-filters-filter-end risks-table-filters-filter");
        builder.AddAttribute(40, "b-2676o7o6df");

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "style", "width: 12.5rem; flex: 1;");
        builder.AddAttribute(43, "b-2676o7o6df");
        builder.OpenComponent<BrirobexSelect<RiskSeverity>>(44);
        builder.AddComponentParameter(45, "SelectedItems", Filter.SeverityRatings);
        builder.AddComponentParameter(46, "SelectedItemsChanged", EventCallback.Factory.Create<List<RiskSeverity>>(this, OnRiskSeverityFiltersChanged));
        builder.AddComponentParameter(47, "Placeholder", Resource.All);
        // Offers every RiskSeverity value, ordered by numeric value, and ToStringFunc shows each
        // one through its localized description.
        builder.AddComponentParameter(48, "Items", Enum.GetValues<RiskSeverity>().ToList());
        builder.AddComponentParameter(49, "ToStringFunc", new Func<RiskSeverity, string>(severity => severity.GetLocalizedDescription()));
        builder.AddComponentParameter(50, "Label", Resource.Severity);
        builder.AddComponentParameter(51, "MultiSelect", true);
        builder.AddComponentParameter(52, "ShowCount", true);
        builder.AddComponentParameter(53, "ScrollChips", true);
        builder.AddComponentParameter(54, "Clearable", true);
        builder.CloseComponent();
        builder.CloseElement();

        // A null list means the properties have not arrived yet, so a skeleton sized like the
        // select fills the slot. Once the list appears, the select receives the selection that was
        // seeded at initialization.
        if (PropertyNameAndConnectionModels == null)
        {
            builder.OpenComponent<MudBlazor.MudSkeleton>(55);
            builder.AddComponentParameter(56, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
            builder.AddComponentParameter(57, "Style", "border-radius: 8px; min-width: 12.5rem; flex: 1; height: 3.75rem;");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "style", "width: 12.5rem; flex: 1;");
            builder.AddAttribute(60, "b-2676o7o6df");
            builder.OpenComponent<BrirobexSelect<PropertyNameAndConnectionModel>>(61);
            builder.AddComponentParameter(62, "SelectedItems", _selectedProperties);
            builder.AddComponentParameter(63, "SelectedItemsChanged", EventCallback.Factory.Create<List<PropertyNameAndConnectionModel>>(this, OnPropertiesChanged));
            builder.AddComponentParameter(64, "Label", Resource.Property);
            builder.AddComponentParameter(65, "Placeholder", Resource.All);
            builder.AddComponentParameter(66, "Searchable", true);
            builder.AddComponentParameter(67, "Clearable", true);
            builder.AddComponentParameter(68, "MultiSelect", true);
            builder.AddComponentParameter(69, "ShowCount", true);
            builder.AddComponentParameter(70, "ScrollChips", true);
            builder.AddComponentParameter(71, "Items", PropertyNameAndConnectionModels);
            // Options are displayed by Name, and the Id of each chosen option is what goes into
            // Filter.PropertyIds.
            builder.AddComponentParameter(72, "ToStringFunc", new Func<PropertyNameAndConnectionModel, string>(p => p.Name));
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Closes the filter-end wrapper first, then the root div.
        builder.CloseElement();
        builder.CloseElement();
    }
}
