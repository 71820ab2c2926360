/*
 * Renders the "about the property" part of the suggested-property form. It binds a name input, an
 * optional industry-id input and an address input straight onto the Property DTO, while the
 * property-type selector writes to a separate PropertyTypes list. Nothing renders until both
 * Property and a non-default State are supplied. OnParametersSet copies the property's types into
 * PropertyTypes only when a different Property instance arrives, so selector edits survive
 * ordinary re-renders. A parent calls IsValid, which validates the captured MudForm and returns
 * the flag the form reports back, so the form must have rendered first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Primitives;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using static Brirobex.WebBlazor.Components.Setup.LinkSuggestedProperty;
using FontColor = Brirobex.WebShared.Enums.FontColor;
using PropertyTypesSelector = Brirobex.WebBlazor.Components.Property.PropertyTypes;

namespace Brirobex.WebBlazor.Components.Setup;

public class CreateOrEditSuggestedPropertyDetails : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to each element this class opens, so that styles scoped to
    /// this component match them.
    /// </summary>
    private const string CssScope = "b-crqkktgup8";

    /// <summary>
    /// Last Property instance seen by OnParametersSet, kept only for the reference comparison
    /// there.
    /// </summary>
    private PropertyInfoDto? _property;
    private MudForm _form = null!;

    [Parameter] public SuggestedPropertyState State { get; set; }
    [Parameter] public long CompanyId { get; set; }

    [Parameter]
    public PropertyInfoDto? Property { get; set; }

    private string IndustryIdLabel
    {
        // Uses the first monitoring company entry, not the one matching CompanyId that
        // GetCompanyDetails picks; with no entries the name part is empty.
        get { return $"{GetIndustryId()} {Resource.SharedWith} {Property?.MonitoringCompanyDetails?.FirstOrDefault()?.Name}"; }
    }

    private bool IsFormValid { get; set; }
    public List<FarmType>? PropertyTypes { get; set; }
    [Inject] private ISuggestedPropertyService SuggestedPropertyService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IPropertyService PropertyService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With this early return _form is never captured, so IsValid cannot be used until a
        // Property and a State have been supplied.
        if (Property == null || State == default)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "link-properties-section-two");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex field-section-label");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<BrirobexText>(6);
        builder.AddComponentParameter(7, "Color", FontColor.Dark);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.AboutTheProperty)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex flex-column field-section");
        builder.AddAttribute(11, CssScope);
        builder.OpenComponent<MudForm>(12);
        builder.AddComponentParameter(13, "IsValid", IsFormValid);
        // Together with the IsValid parameter this forms a two-way binding; IsFormValid changes
        // only when the form raises this callback.
        builder.AddComponentParameter(14, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => IsFormValid = value));
        builder.AddComponentParameter(15, "ChildContent", (RenderFragment)BuildFormContent);
        // The reference lets IsValid trigger validation from outside the render tree.
        builder.AddComponentReferenceCapture(16, form => _form = (MudForm)form);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // In Linking state the name, address and type fields are disabled, while the industry-id
        // field stays editable.
        var isLinking = State == SuggestedPropertyState.Linking;

        builder.OpenComponent<BrirobexInput<string>>(0);
        builder.AddComponentParameter(1, "Label", Resource.EditPropertyName);
        builder.AddComponentParameter(2, "Class", "mb-4");
        builder.AddComponentParameter(3, "Validation", CommonValidators.RequiredStringWithMaxLengthValidator(100));
        builder.AddComponentParameter(4, "Disabled", isLinking);
        builder.AddComponentParameter(5, "Value", Property!.PropertyName);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Property!.PropertyName = value));
        builder.CloseComponent();

        if (Property.MonitoringCompanyDetails != null)
        {
            // Shown only when an entry with CompanyId exists and it allows admins to see the
            // industry id; edits are written back into that entry.
            if (GetCompanyDetails()?.IndustryIdShownToPropertyAdmins ?? false)
            {
                builder.OpenComponent<BrirobexInput<string>>(7);
                builder.AddComponentParameter(8, "Label", IndustryIdLabel);
                builder.AddComponentParameter(9, "Validation", CommonValidators.OptionalStringWithMaxLengthValidator(255));
                builder.AddComponentParameter(10, "Value", GetCompanyDetails()!.IndustryIdValue);
                builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => GetCompanyDetails()!.IndustryIdValue = value));
                builder.CloseComponent();
            }
        }

        builder.OpenComponent<BrirobexInput<string>>(12);
        builder.AddComponentParameter(13, "Label", Resource.PhysicalAddress);
        builder.AddComponentParameter(14, "Class", "my-4");
        builder.AddComponentParameter(15, "Validation", CommonValidators.RequiredStringWithMaxLengthValidator(256));
        builder.AddComponentParameter(16, "Disabled", isLinking);
        builder.AddComponentParameter(17, "Value", Property.Address);
        builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Property!.Address = value));
        builder.CloseComponent();

        builder.OpenComponent<PropertyTypesSelector>(19);
        builder.AddComponentParameter(20, "Disabled", isLinking);
        // Bound to the copied list rather than Property.PropertyTypes, so a caller must read
        // PropertyTypes to get the selection.
        builder.AddComponentParameter(21, "Value", PropertyTypes);
        builder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<List<FarmType>>(this, value => PropertyTypes = value));
        builder.CloseComponent();
    }

    private MonitoringCompanyDetailsDto? GetCompanyDetails()
    {
        // Returns null when the property, its company list or a matching CompanyId is missing.
        return Property?.MonitoringCompanyDetails?.FirstOrDefault(c => c.CompanyId == CompanyId);
    }

    protected override void OnParametersSet()
    {
        // Reference comparison: mutating the same DTO instance does not reset PropertyTypes.
        if (Property != _property)
        {
            _property = Property;
            // ToList makes a separate copy; PropertyTypes becomes null when Property is null.
            PropertyTypes = _property?.PropertyTypes.ToList();
            InvokeAsync(StateHasChanged);
        }
    }

    public async Task<bool> IsValid()
    {
        await _form.Validate();
        // Returns whatever IsFormValid holds after validation, the value last pushed through
        // IsValidChanged.
        return IsFormValid;
    }

    private string GetIndustryId()
    {
        var industryId = Property?.MonitoringCompanyDetails?.FirstOrDefault()?.IndustryIdName;
        // A blank or missing industry id name falls back to the Address resource text.
        return string.IsNullOrWhiteSpace(industryId) ? Resource.Address : industryId;
    }
}
