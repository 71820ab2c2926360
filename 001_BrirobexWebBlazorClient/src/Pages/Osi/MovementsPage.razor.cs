/*
 * Shows biosecurity movements for each company that monitors the user's active company. Users
 * without an active company, or with no monitoring companies, are sent to "/". With exactly one
 * company, its content is shown directly. Otherwise there is one tab per approved company, each
 * holding the same content component keyed by that company's id. Until the list has loaded, the
 * page renders the heading and an empty tab strip.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Client.Pages.Osi;

[Route("/Movements")]
public class MovementsPage : ComponentBase
{
    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IMonitorService MonitorService { get; set; } = null!;

    /// <summary>
    /// Empty until `OnInitializedAsync` finishes loading. The first render therefore takes the tab
    /// branch and produces no tabs.
    /// </summary>
    private List<MonitoringCompanyDto> _companies = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Biosecurity);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pa-8");
        builder.OpenComponent<BrirobexText>(5);
        builder.AddComponentParameter(6, "Size", FontSize.Heading);
        builder.AddComponentParameter(7, "Weight", FontWeight.Bold);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, Resource.Biosecurity)));
        builder.CloseComponent();
        builder.CloseElement();

        // With a single company, `Approved` is not checked. One unapproved company is still shown,
        // while the same company in a longer list would get no tab.
        if (_companies.Count == 1)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "pt-8");
            builder.OpenComponent<MovementsPageContent>(12);
            builder.AddComponentParameter(13, "MonitoringCompanyId", (long?)_companies.First().CompanyId);
            builder.CloseComponent();
            builder.CloseElement();
            // The return skips the tab strip, so only one of the two layouts is ever built.
            return;
        }

        builder.OpenComponent<ViewTabs>(14);
        builder.AddComponentParameter(15, "Class", "px-8");
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(tabs =>
        {
            foreach (var company in _companies)
            {
                // Null entries and companies whose `Approved` is false or null are skipped. For
                // example, three companies with one unapproved give two tabs.
                if (company?.Approved == true)
                {
                    tabs.OpenComponent<ViewTab>(17);
                    tabs.AddComponentParameter(18, "Name", company.Name);
                    tabs.AddAttribute(19, "ChildContent", (RenderFragment)(tab =>
                    {
                        // Each tab's fragment captures its own `company` from the loop, so every
                        // content component gets its own company id.
                        tab.OpenComponent<MovementsPageContent>(20);
                        tab.AddComponentParameter(21, "MonitoringCompanyId", (long?)company.CompanyId);
                        tab.CloseComponent();
                    }));
                    tabs.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        var user = await UserService.GetLoggedInUserAsync();
        if (!user.ActiveCompanyId.HasValue)
        {
            NavigationManager.NavigateTo("/");
            return;
        }

        var companies = await GetMonitoringCompanies(user.ActiveCompanyId.Value);
        // An empty result redirects home, and so does a null response, because
        // `GetMonitoringCompanies` turns that into an empty list.
        if (companies.Count > 0)
        {
            _companies = companies;
            await InvokeAsync(StateHasChanged);
        }
        else
        {
            NavigationManager.NavigateTo("/");
        }
    }

    private async Task<List<MonitoringCompanyDto>> GetMonitoringCompanies(long companyId)
    {
        var res = await MonitorService.GetMonitoringCompanies(companyId);
        // A null response or null content falls back to an empty list, so the caller only ever has
        // to check the count.
        return res?.Content?.MonitoringCompanies ?? new List<MonitoringCompanyDto>();
    }
}
