/*
 * Blazor component that shows the logged-in user's active company an opt-in or opt-out page for
 * each monitoring company, with actions to approve, reject, skip or download a CSV template. On
 * initialization it reads the active company id, or redirects to the root if there is none. It
 * then loads the monitoring companies and the page content for each one. A single company renders
 * directly, while several render as tabs whose component reference is captured so that Skip can
 * step through them. Approve and Reject call the monitor service, refresh the cached user, reload
 * the list and then raise OnApprovalUpdated.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Monitor.OsiDetails;
using System.Net.Http;

namespace Brirobex.WebBlazor.Components.OSI;

public class BiosecurityOpt : ComponentBase
{
    [Inject]
    private IJSRuntime Js { get; set; }

    [Inject]
    private HttpClient HttpClient { get; set; }

    [Inject]
    private IUserService UserService { get; set; }
    [Inject]
    private IMonitorService MonitorService { get; set; }
    [Inject]
    private IAccountSetupFlowService AccountSetupFlowService { get; set; }
    [Inject]
    private IErrorService ErrorService { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private ISettings Settings { get; set; }
    [Inject]
    private IHttpService HttpService { get; set; }


    /// <summary>
    /// Starts empty and is replaced only when the service returns at least one company, so an empty
    /// or failed reload leaves the previous list in place.
    /// </summary>
    private List<MonitoringCompanyOptModel> _companies = new();
    /// <summary>
    /// Null until the tabbed layout has rendered and the reference capture below assigns it; the
    /// single-company and no-company layouts never set it.
    /// </summary>
    private ViewTabs _viewTabs;
    /// <summary>
    /// Set once in OnInitializedAsync and passed to every monitor service call as the company doing
    /// the sharing.
    /// </summary>
    private long _sharingCompanyId;

    [Parameter]
    public EventCallback OnApprovalUpdated { get; set; }

    /// <summary>
    /// Example: with three companies and the second tab active, this is false, so Skip moves to the
    /// third tab instead of leaving the step.
    /// </summary>
    private bool IsReadyToNavigateToNextUrl => _companies.Count == 1 || _viewTabs is null || _viewTabs.OnLastTab;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With exactly one company, no tabs are used: an approved company gets the opt-out page
        // and an unapproved one gets the opt-in page.
        if (_companies?.Count == 1)
        {
            var company = _companies.FirstOrDefault();

            if (company?.Dto.Approved is true)
            {
                RenderOptOut(builder, company);
                return;
            }

            if (company != null)
            {
                RenderOptIn(builder, company);
                return;
            }

            RenderNoCompanies(builder);
            return;
        }

        // A null or empty list shows only the no-companies message.
        if (_companies == null || _companies.Count == 0)
        {
            RenderNoCompanies(builder);
            return;
        }

        builder.OpenComponent<ViewTabs>(0);
        builder.AddAttribute(1, "Class", "pb-8");
        // Each tab renders its own company's opt-in or opt-out page, chosen by the same approval
        // test as the single-company path; null entries produce no tab.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(tabsBuilder =>
        {
            foreach (var company in _companies)
            {
                if (company == null)
                {
                    continue;
                }

                tabsBuilder.OpenComponent<ViewTab>(3);
                tabsBuilder.AddAttribute(4, "Name", company.Dto.Name);
                tabsBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(tabBuilder =>
                {
                    if (company.Dto.Approved is true)
                    {
                        RenderOptOut(tabBuilder, company);
                    }
                    else
                    {
                        RenderOptIn(tabBuilder, company);
                    }
                }));
                tabsBuilder.CloseComponent();
            }
        }));
        // The reference capture comes after the attributes, and it is what lets Skip and
        // IsReadyToNavigateToNextUrl inspect and advance the active tab.
        builder.AddComponentReferenceCapture(6, value => _viewTabs = (ViewTabs)value);
        builder.CloseComponent();
    }

    private void RenderOptOut(RenderTreeBuilder builder, MonitoringCompanyOptModel company)
    {
        builder.OpenComponent<BiosecurityOptOut>(0);
        // The child receives a plain Action, so the async Reject task is started from it and is
        // not awaited by the child.
        builder.AddAttribute(1, "Reject", new Action(() => Reject(company.Dto.CompanyId).FireForgetSafely(null)));
        builder.AddAttribute(2, "HeaderHtml", company.PageContentDto.OptOutPageHeaderHtml);
        builder.AddAttribute(3, "ContentHtml", company.PageContentDto.OptOutPageContentHtml);
        builder.AddAttribute(4, "FooterText", company.PageContentDto.OptOutPageFooterText);
        builder.AddAttribute(5, "ContactEmail", company.PageContentDto.ContactEmail);
        builder.AddAttribute(6, "ContactPhoneNumber", company.PageContentDto.ContactPhone);
        builder.AddAttribute(7, "CompanyLogoUrl", company.PageContentDto.CompanyLogoUrl_NonEditable);
        builder.CloseComponent();
    }

    private void RenderOptIn(RenderTreeBuilder builder, MonitoringCompanyOptModel company)
    {
        builder.OpenComponent<BiosecurityOptIn>(0);
        builder.AddAttribute(1, "Approve", new Action(() => Approve(company.Dto.CompanyId).FireForgetSafely(null)));
        builder.AddAttribute(2, "DownloadTemplate", new Action(() => DownloadTemplate().FireForgetSafely(null)));
        builder.AddAttribute(3, "Skip", new Action(() => Skip().FireForgetSafely(null)));
        builder.AddAttribute(4, "HeaderHtml", company.PageContentDto.OptInPageHeaderHtml);
        builder.AddAttribute(5, "ContentHtml", company.PageContentDto.OptInPageContentHtml);
        builder.AddAttribute(6, "FooterText", company.PageContentDto.OptInPageFooterText);
        builder.AddAttribute(7, "CompanyLogoUrl", company.PageContentDto.CompanyLogoUrl_NonEditable);
        builder.AddAttribute(8, "IncludeDownloadTemplateButton", company.PageContentDto.OptInPageIncludeDownloadTemplateButton);
        builder.CloseComponent();
    }

    private static void RenderNoCompanies(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddContent(1, Resource.NoMonitoringCompanies);
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // The logged-in user supplies ActiveCompanyId, which every later service call depends on.
        var user = await UserService.GetLoggedInUserAsync(); //need this to get data

        // Without an active company the component navigates to the root and loads nothing.
        if (user.ActiveCompanyId is null)
        {
            NavigationManager.NavigateTo("/", false);
            return;
        }

        _sharingCompanyId = user.ActiveCompanyId.Value;
        await GetMonitoringCompanies();
    }

    private async Task Skip()
    {
        // The setup step is marked done only once no further tab remains; otherwise Skip just
        // advances to the next tab.
        if (IsReadyToNavigateToNextUrl)
        {
            AccountSetupFlowService.DoneBiosecurity = true;
            await AccountSetupFlowService.NavigateToNextUrl();
        }
        else
        {
            _viewTabs.ActivateNext();
        }
    }

    private async Task Approve(long monitoringCompanyId)
    {
        var response = await MonitorService.Approve(_sharingCompanyId, monitoringCompanyId);
        // Content is treated as the success flag; on false nothing is refreshed and the parent is
        // not notified.
        if (response.Content)
        {
            // The cached user is refreshed before the list is reloaded, and the parent callback
            // fires only after both have completed.
            await UserService.RefreshCachedUser();
            await GetMonitoringCompanies();

            if (OnApprovalUpdated.HasDelegate)
            {
                await OnApprovalUpdated.InvokeAsync();
            }
        }
    }

    private async Task Reject(long monitoringCompanyId)
    {
        var response = await MonitorService.Reject(_sharingCompanyId, monitoringCompanyId);
        if (response.Content)
        {
            await UserService.RefreshCachedUser();
            await GetMonitoringCompanies();

            if (OnApprovalUpdated.HasDelegate)
            {
                await OnApprovalUpdated.InvokeAsync();
            }
        }
    }

    private async Task GetMonitoringCompanies()
    {
        var response = await MonitorService.GetMonitoringCompanies(_sharingCompanyId);
        // The null-conditional chain tolerates a missing response or content and treats it like an
        // empty list.
        if (response?.Content?.MonitoringCompanies is { Count: > 0 })
        {
            var companies = response.Content.MonitoringCompanies.Select(dto => new MonitoringCompanyOptModel { Dto = dto })
                .ToList();

            foreach (var model in companies)
            {
                if (model?.Dto != null)
                {
                    // Page content is fetched one company at a time, so load time grows with the
                    // number of companies.
                    model.PageContentDto = await GetPageContent(model.Dto.CompanyId);
                }
            }

            _companies = companies;
        }

        // Called even when the list was not replaced; InvokeAsync makes sure the re-render runs on
        // the renderer's dispatcher.
        await InvokeAsync(StateHasChanged);
    }

    private async Task<BiosecurityOptPageHtmlDto> GetPageContent(long osiCompanyId)
    {
        var response = await MonitorService.GetBiosecurityOptPageHtml(osiCompanyId);
        // Falls back to an empty DTO so that the render methods never read properties from a null
        // PageContentDto.
        return response?.Content ?? new BiosecurityOptPageHtmlDto();
    }

    private async Task DownloadTemplate()
    {
        // The template is a static asset path relative to the HttpClient's base address, and it is
        // saved under a shorter file name through the JS interop download wrapper.
        var fileData = await HttpClient.GetByteArrayAsync("_content/Brirobex.WebBlazor.Components/csvs/OsiDorbedorPlantMovementTemplate.csv");
        var interopWrapper = await DownloadFileWrapper.CreateInstance(Js);
        await interopWrapper.DownloadAs("PlantMovementTemplate.csv", fileData);
    }
}
