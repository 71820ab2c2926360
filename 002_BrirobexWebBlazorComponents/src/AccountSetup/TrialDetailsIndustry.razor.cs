/*
 * Renders the industry and property-count step of trial registration: two headed toggle-button
 * groups followed by a reCAPTCHA component. Each selection is read from
 * TrialRegistrationState.CurrentModel and written back to it through change callbacks, so the
 * injected state service holds the choices between renders. The Recaptcha instance is also
 * captured into that model, so code outside this component can reach it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums.Companies;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.AccountSetup;

public class TrialDetailsIndustry : ComponentBase
{
    /// <summary>
    /// Option lists are built once per component instance from every declared enum value, in
    /// declaration order.
    /// </summary>
    readonly List<CompanyIndustry> _industries = Enum.GetValues<CompanyIndustry>().ToList();
    readonly List<CompanyPropertiesCount> _propertyCounts = Enum.GetValues<CompanyPropertiesCount>().ToList();

    [Inject]
    ITrialRegistrationState TrialRegistrationState { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        builder.AddAttribute(1, "class", "register-layout-heading");
        builder.AddContent(2, Resource.WhatIndustryAreYouWorkingIn);
        builder.CloseElement();
        builder.AddMarkupContent(3, "\r\n");

        builder.OpenComponent<ToggleButtonGroup<CompanyIndustry>>(4);
        builder.AddComponentParameter(5, "Class", "industry-button-group");
        builder.AddComponentParameter(6, "Options", _industries);
        // Other is both a listed option and the option paired with the free-text input, whose text
        // is kept in OtherIndustry.
        builder.AddComponentParameter(7, "HasPleaseSpecifyOption", true);
        builder.AddComponentParameter(8, "UserSpecificOption", CompanyIndustry.Other);
        builder.AddComponentParameter(9, "AutoFocus", true);
        builder.AddComponentParameter(10, "Required", true);
        builder.AddComponentParameter(11, "SelectedOptions", TrialRegistrationState.CurrentModel.Industry);
        // Creating the callback with this as receiver makes Blazor re-render this component after
        // the model is updated, so the group is rebound to the new selection.
        builder.AddComponentParameter(12, "SelectedOptionsChanged", EventCallback.Factory.Create<List<CompanyIndustry>>(this, value => TrialRegistrationState.CurrentModel.Industry = value));
        builder.AddComponentParameter(13, "SpecifyInputText", TrialRegistrationState.CurrentModel.OtherIndustry);
        builder.AddComponentParameter(14, "SpecifyInputTextChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.OtherIndustry = value));
        builder.CloseComponent();
        builder.AddMarkupContent(15, "\r\n");

        builder.OpenElement(16, "h1");
        builder.AddAttribute(17, "class", "register-layout-heading");
        builder.AddContent(18, Resource.HowManyPropertiesDoesYourCompanyHave);
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n");

        // Property count has no free-text option, so only the selection list is bound.
        builder.OpenComponent<ToggleButtonGroup<CompanyPropertiesCount>>(20);
        builder.AddComponentParameter(21, "Class", "industry-button-group");
        builder.AddComponentParameter(22, "Options", _propertyCounts);
        builder.AddComponentParameter(23, "Required", true);
        builder.AddComponentParameter(24, "SelectedOptions", TrialRegistrationState.CurrentModel.PropertyCount);
        builder.AddComponentParameter(25, "SelectedOptionsChanged", EventCallback.Factory.Create<List<CompanyPropertiesCount>>(this, value => TrialRegistrationState.CurrentModel.PropertyCount = value));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\r\n");

        builder.OpenComponent<Recaptcha>(27);
        builder.AddComponentParameter(28, "Response", TrialRegistrationState.CurrentModel.RecaptchaResponse);
        builder.AddComponentParameter(29, "ResponseChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.RecaptchaResponse = value));
        // Runs when the Recaptcha instance is created and stores it on the model; the cast holds
        // because this capture is attached to the Recaptcha component opened just above.
        builder.AddComponentReferenceCapture(30, reference => TrialRegistrationState.CurrentModel.RecaptchaRef = (Recaptcha)reference);
        builder.CloseComponent();
    }
}
