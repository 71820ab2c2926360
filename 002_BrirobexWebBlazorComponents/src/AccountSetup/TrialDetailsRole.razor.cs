/*
 * Renders the role step of trial registration as one required toggle-button group, bound two-way
 * to the Role and OtherRole fields of TrialRegistrationState.CurrentModel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums.Companies;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.AccountSetup;

public class TrialDetailsRole : ComponentBase
{
    /// <summary>
    /// Other is dropped from the choices, so it is never offered in this group; PleaseSpecify is
    /// the option paired with free text instead.
    /// </summary>
    readonly List<CompanyCreatorRole> _roles = Enum.GetValues<CompanyCreatorRole>().Where(role => role != CompanyCreatorRole.Other).ToList();

    [Inject]
    ITrialRegistrationState TrialRegistrationState { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ToggleButtonGroup<CompanyCreatorRole>>(0);
        builder.AddComponentParameter(1, "Options", _roles);
        builder.AddComponentParameter(2, "Class", "role-button-group");
        builder.AddComponentParameter(3, "HasPleaseSpecifyOption", true);
        builder.AddComponentParameter(4, "UserSpecificOption", CompanyCreatorRole.PleaseSpecify);
        builder.AddComponentParameter(5, "AutoFocus", true);
        builder.AddComponentParameter(6, "Required", true);
        builder.AddComponentParameter(7, "SelectedOptions", TrialRegistrationState.CurrentModel.Role);
        builder.AddComponentParameter(8, "SelectedOptionsChanged", EventCallback.Factory.Create<List<CompanyCreatorRole>>(this, value => TrialRegistrationState.CurrentModel.Role = value));
        // Typed text goes to OtherRole, kept apart from the Role selection list; both callbacks
        // use this as receiver, so the component re-renders after each update.
        builder.AddComponentParameter(9, "SpecifyInputText", TrialRegistrationState.CurrentModel.OtherRole);
        builder.AddComponentParameter(10, "SpecifyInputTextChanged", EventCallback.Factory.Create<string>(this, value => TrialRegistrationState.CurrentModel.OtherRole = value));
        builder.CloseComponent();
    }
}
