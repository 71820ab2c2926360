/*
 * Renders the trial sign-up form by hand: first name, last name, a split phone field and company
 * name. Each input reads its value from the injected registration state's current model and writes
 * edits straight back through its change callback. The data entered therefore lives in that shared
 * model, not in this component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.AccountSetup;

public partial class TrialDetailsInfo : ComponentBase
{
    /// <summary>
    /// The form reads CurrentModel on every render, so the model must be set before the first
    /// render or these reads throw.
    /// </summary>
    [Inject]
    ITrialRegistrationState TrialRegistrationState { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers run 0 to 34 and each is fixed to one call site. The renderer uses
        // them to match these frames between renders, so they must not be reused or reordered.
        builder.OpenComponent<BrirobexInput<string>>(0);
        builder.AddComponentParameter(1, "Label", Resource.FirstName);
        builder.AddComponentParameter(2, "Placeholder", Resource.FirstName);
        builder.AddComponentParameter(3, "Required", true);
        builder.AddComponentParameter(4, "Validation", CommonValidators.FirstNameWithMaxLength());
        builder.AddComponentParameter(5, "MaxLength", 50);
        // Only the first-name field takes focus when the form appears.
        builder.AddComponentParameter(6, "AutoFocus", true);
        builder.AddComponentParameter(7, "Value", TrialRegistrationState.CurrentModel.FirstName);
        // The callback is created with this component as receiver, so after the model field is
        // updated the component re-renders with the new value.
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.FirstName = value));
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n");

        builder.OpenComponent<BrirobexInput<string>>(10);
        builder.AddComponentParameter(11, "Label", Resource.LastName);
        builder.AddComponentParameter(12, "Placeholder", Resource.LastName);
        builder.AddComponentParameter(13, "Required", true);
        builder.AddComponentParameter(14, "Validation", CommonValidators.LastNameWithMaxLength());
        builder.AddComponentParameter(15, "MaxLength", 50);
        builder.AddComponentParameter(16, "Value", TrialRegistrationState.CurrentModel.LastName);
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.LastName = value));
        builder.CloseComponent();
        builder.AddMarkupContent(18, "\r\n");

        // The phone field has two bound parts: the prefix and the number each have a value and a
        // change callback tied to separate model fields.
        builder.OpenComponent<PhoneInput>(19);
        builder.AddComponentParameter(20, "Label", Resource.PhoneNumber);
        builder.AddComponentParameter(21, "Placeholder", Resource.YourPhoneNumber);
        builder.AddComponentParameter(22, "Required", true);
        builder.AddComponentParameter(23, "Prefix", TrialRegistrationState.CurrentModel.PhonePrefix);
        builder.AddComponentParameter(24, "PrefixChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.PhonePrefix = value));
        builder.AddComponentParameter(25, "Number", TrialRegistrationState.CurrentModel.PhoneNumber);
        builder.AddComponentParameter(26, "NumberChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.PhoneNumber = value));
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\r\n");

        // The company name allows 100 characters, against 50 for the names, and gets no Validation
        // parameter.
        builder.OpenComponent<BrirobexInput<string>>(28);
        builder.AddComponentParameter(29, "Label", Resource.YourCompany);
        builder.AddComponentParameter(30, "Placeholder", Resource.YourCompanyName);
        builder.AddComponentParameter(31, "Required", true);
        builder.AddComponentParameter(32, "MaxLength", 100);
        builder.AddComponentParameter(33, "Value", TrialRegistrationState.CurrentModel.CompanyName);
        builder.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.CompanyName = value));
        builder.CloseComponent();
    }
}
