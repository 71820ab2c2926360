/*
 * Renders the create-company form fields and binds each one two-way to a property of Model: a
 * required, autofocused name input limited to 100 characters, then selects for industry, company
 * type, size and properties count. Edits are written straight into the Model object, so the parent
 * sees them through its own reference. Option lists are built once per instance from enum values
 * and cast to nullable, so an unanswered select holds null. Only the properties-count select is
 * clearable and not required.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums.Companies;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Account;

namespace Brirobex.WebBlazor.Components.Companies;

public class CreateCompanyFields : ComponentBase
{
    /// <summary>
    /// Every defined industry value is offered; unlike the type and size lists, no member is
    /// filtered out here.
    /// </summary>
    private readonly List<CompanyIndustry?> _companyIndustries =
        Enum.GetValues<CompanyIndustry>()
            .Cast<CompanyIndustry?>()
            .ToList();

    /// <summary>
    /// Unknown is dropped so it can never be picked; an empty select holds null rather than
    /// Unknown.
    /// </summary>
    private readonly List<SelectedCompanyType?> _companyTypes =
        Enum.GetValues<SelectedCompanyType>()
            .Where(v => v != SelectedCompanyType.Unknown)
            .Cast<SelectedCompanyType?>()
            .ToList();

    /// <summary>
    /// None is dropped in the same way, which leaves null as the only no-answer value.
    /// </summary>
    private readonly List<CompanySize?> _companySizes =
        Enum.GetValues<CompanySize>()
            .Where(v => v != CompanySize.None)
            .Cast<CompanySize?>()
            .ToList();

    /// <summary>
    /// All values are kept; because this select is optional, it relies on null to mean no answer.
    /// </summary>
    private readonly List<CompanyPropertiesCount?> _companyPropertiesCounts =
        Enum.GetValues<CompanyPropertiesCount>()
            .Cast<CompanyPropertiesCount?>()
            .ToList();

    /// <summary>
    /// Must be non-null before the first render, because every binding reads and writes its
    /// properties. There is no ModelChanged callback, so changes reach the parent only through this
    /// shared object.
    /// </summary>
    [Parameter]
    public CreateCompanyModel Model { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // Sequence numbers are Blazor's diff positions within this method; a new field needs
        // numbers that are unique within the method, not reused ones.
        builder.OpenComponent<Brirobex.WebBlazor.Components.Inputs.BrirobexInput<string>>(0);
        builder.AddComponentParameter(1, "Label", Brirobex.WebBlazor.Components.Resources.Resource.YourCompany);
        builder.AddComponentParameter(2, "Placeholder", Brirobex.WebBlazor.Components.Resources.Resource.YourCompany);
        builder.AddComponentParameter(3, "Required", true);
        builder.AddComponentParameter(4, "MaxLength", 100);
        builder.AddComponentParameter(5, "AutoFocus", true);
        builder.AddComponentParameter(6, "Value", Model.CompanyName);
        // Each change runs the setter lambda, which stores the value in Model.CompanyName. The
        // callback's receiver then re-renders this component so the input reflects the model.
        // Every select below is bound the same way.
        builder.AddComponentParameter(7, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CompanyName = __value, Model.CompanyName)));
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n");
        builder.OpenComponent<Brirobex.WebBlazor.Components.Inputs.Select.BrirobexSelect<CompanyIndustry?>>(9);
        builder.AddComponentParameter(10, "Items", _companyIndustries);
        builder.AddComponentParameter(11, "Label", Brirobex.WebBlazor.Components.Resources.Resource.Industry);
        builder.AddComponentParameter(12, "Placeholder", Brirobex.WebBlazor.Components.Resources.Resource.YourCompanysIndustry);
        builder.AddComponentParameter(13, "Required", true);
        // Each option's display text is the enum's localized description.
        builder.AddComponentParameter(14, "ToStringFunc", (Func<BriroBex.Portable.Common.Enums.Companies.CompanyIndustry?, string?>)(value => value.GetLocalizedDescription()));
        // SelectedItem is read from the model on every render, so the select shows whatever the
        // model currently holds, including values the parent set.
        builder.AddComponentParameter(15, "SelectedItem", Model.CompanyIndustry);
        builder.AddComponentParameter(16, "SelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<BriroBex.Portable.Common.Enums.Companies.CompanyIndustry?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CompanyIndustry = __value, Model.CompanyIndustry)));
        builder.CloseComponent();
        builder.AddMarkupContent(17, "\r\n");
        builder.OpenComponent<Brirobex.WebBlazor.Components.Inputs.Select.BrirobexSelect<SelectedCompanyType?>>(18);
        builder.AddComponentParameter(19, "Items", _companyTypes);
        builder.AddComponentParameter(20, "Label", Brirobex.WebBlazor.Components.Resources.Resource.WhatDoesYourCompanyDo);
        builder.AddComponentParameter(21, "Placeholder", Brirobex.WebBlazor.Components.Resources.Resource.WhatYourCompanyDoes);
        builder.AddComponentParameter(22, "Required", true);
        builder.AddComponentParameter(23, "ToStringFunc", (Func<BriroBex.Portable.Common.Enums.SelectedCompanyType?, string?>)(value => value.GetLocalizedDescription()));
        builder.AddComponentParameter(24, "SelectedItem", Model.CompanyType);
        builder.AddComponentParameter(25, "SelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<BriroBex.Portable.Common.Enums.SelectedCompanyType?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CompanyType = __value, Model.CompanyType)));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\r\n");
        builder.OpenComponent<Brirobex.WebBlazor.Components.Inputs.Select.BrirobexSelect<CompanySize?>>(27);
        builder.AddComponentParameter(28, "Items", _companySizes);
        builder.AddComponentParameter(29, "Label", Brirobex.WebBlazor.Components.Resources.Resource.HowManyPeopleAreInYourCompany);
        builder.AddComponentParameter(30, "Placeholder", Brirobex.WebBlazor.Components.Resources.Resource.YourCompanySize);
        builder.AddComponentParameter(31, "Required", true);
        builder.AddComponentParameter(32, "ToStringFunc", (Func<BriroBex.Portable.Common.Enums.CompanySize?, string?>)(value => value.GetLocalizedDescription()));
        builder.AddComponentParameter(33, "SelectedItem", Model.CompanySize);
        builder.AddComponentParameter(34, "SelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<BriroBex.Portable.Common.Enums.CompanySize?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CompanySize = __value, Model.CompanySize)));
        builder.CloseComponent();
        builder.AddMarkupContent(35, "\r\n");
        builder.OpenComponent<Brirobex.WebBlazor.Components.Inputs.Select.BrirobexSelect<CompanyPropertiesCount?>>(36);
        builder.AddComponentParameter(37, "Items", _companyPropertiesCounts);
        builder.AddComponentParameter(38, "Label", Brirobex.WebBlazor.Components.Resources.Resource.HowManyPropertiesDoesYourCompanyHave);
        builder.AddComponentParameter(39, "Placeholder", Brirobex.WebBlazor.Components.Resources.Resource.NumberOfProperties);
        // Clearable and not Required, unlike the other selects, so this answer may be left empty.
        builder.AddComponentParameter(40, "Clearable", true);
        builder.AddComponentParameter(41, "ToStringFunc", (Func<BriroBex.Portable.Common.Enums.Companies.CompanyPropertiesCount?, string?>)(value => value.GetLocalizedDescription()));
        builder.AddComponentParameter(42, "SelectedItem", Model.CompanyPropertiesCount);
        builder.AddComponentParameter(43, "SelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<BriroBex.Portable.Common.Enums.Companies.CompanyPropertiesCount?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CompanyPropertiesCount = __value, Model.CompanyPropertiesCount)));
        builder.CloseComponent();
    }
}
