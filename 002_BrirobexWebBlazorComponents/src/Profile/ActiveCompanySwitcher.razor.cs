/*
 * Renders a dark-mode BrirobexSelect that lists the given companies by name, with ActiveCompany
 * preselected. When the user picks another company, the choice goes to the user service, then the
 * app navigates to the root page, and only after that is the local ActiveCompany set to the chosen
 * value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Components.Profile;

public class ActiveCompanySwitcher : ComponentBase
{
    #region Dependency Injection

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IUserService UserService { get; set; } = default!;

    #endregion

    [Parameter] public List<CompanyForSwitcherDto> Companies { get; set; }

    [Parameter] public CompanyForSwitcherDto ActiveCompany { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexSelect<CompanyForSwitcherDto>>(0);
        builder.AddComponentParameter(1, "Class", "company-switcher");
        builder.AddComponentParameter(2, "Items", Companies);
        builder.AddComponentParameter(3, "SelectedItem", ActiveCompany);
        builder.AddComponentParameter(4, "ToStringFunc", new Func<CompanyForSwitcherDto, string>(ToStringFunc));
        builder.AddComponentParameter(5, "DarkMode", true);
        builder.AddComponentParameter(6, "SelectedItemChanged",
            EventCallback.Factory.Create<CompanyForSwitcherDto>(this, SelectedItemChanged));
        builder.CloseComponent();
    }

    private string ToStringFunc(CompanyForSwitcherDto company)
    {
        return company.Name;
    }

    /// <summary>
    /// The service call is awaited before navigating, so the root page loads after the active
    /// company has been set. If the call throws, neither the navigation nor the local update
    /// happens.
    /// </summary>
    private async Task SelectedItemChanged(CompanyForSwitcherDto value)
    {
        await UserService.SetActiveCompanyAsync(value.Id);

        NavigationManager.NavigateTo("/");

        ActiveCompany = value;
    }
}
