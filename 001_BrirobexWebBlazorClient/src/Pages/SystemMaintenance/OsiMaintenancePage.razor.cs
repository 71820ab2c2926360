/*
 * Renders an admin page listing OSI companies fetched from the server. Each company gets buttons
 * that navigate to related pages, plus an input that links the company to one or more properties.
 * OnInitializedAsync and the Refresh button both call GetOsiCompanies, which rebuilds
 * _osiCompanies as fresh CompanyRow objects. BuildRenderTree draws one table row per entry, and
 * draws the table only when that list is not empty. Each CompanyRow holds its own typed property
 * ids, loading flag and result text, so CreateConnection updates one row without touching the
 * others. Every navigation handler builds its route from the row's company id.
 */
using AngleSharp.Text;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.SystemMaintenance;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// The route attribute lets the router reach this page at a fixed path with no route parameters.
/// </summary>
[Route("/SystemMaintenance/OsiMaintenancePage")]
public class OsiMaintenancePage : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IErrorService ErrorService { get; set; }
    [Inject]
    private IHttpService HttpService { get; set; }

    /// <summary>
    /// Starts empty, so the first render, before the server replies, shows only the headings, the
    /// text and the Refresh button. It is replaced wholesale on every fetch, never edited in place.
    /// </summary>
    private List<CompanyRow> _osiCompanies = new();
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<LoggedInAuthorizeView>(0);
        // Only the Admin role is passed to the view that wraps the whole page; all visible content
        // is handed to it as ChildContent.
        __builder.AddComponentParameter(1, "Roles", (object)new List<UserRoleType>
        {
            UserRoleType.Admin
        });
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<BrirobexPageTitle>(3);
            __builder2.AddComponentParameter(4, "Title", (object)"OSI");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(5, "\r\n    ");

            __builder2.AddMarkupContent(6, "<h2 class=\"ma-4\" b-k2ztqybax4>OsiMaintenancePage</h2>\r\n\r\n    ");
            __builder2.AddMarkupContent(7, "<i class=\"ma-4\" style=\"max-width: 800px\" b-k2ztqybax4>Osi companies can be made to monitor existing properties using the\r\n        \"Monitor Property\" input. The contact for this connection will be automatically set to the earliest company\r\n        admin. If the property's owning company hasn't already enabled recording for the OSI company then the property's\r\n        company admin must approve the connection in their account.\r\n        </i>\r\n    ");
            __builder2.OpenComponent<MudBlazor.MudPaper>(8);
            __builder2.AddComponentParameter(9, "class", (object)"ma-4 pa-4");
            __builder2.AddComponentParameter(10, "Elevation", (object)3);
            __builder2.AddAttribute(11, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddMarkupContent(12, "<h4 b-k2ztqybax4>OSI Companies</h4>\r\n        ");

                __builder3.OpenComponent<BrirobexButton>(13);
                __builder3.AddComponentParameter(14, "Type", (object)ButtonType.Secondary);
                __builder3.AddComponentParameter(15, "StartIcon", (object)"<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>");
                // Refresh reuses the same fetch as page load. Because that fetch builds new rows,
                // any property ids typed and any result text shown are discarded.
                __builder3.AddComponentParameter(16, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GetOsiCompanies));
                __builder3.AddAttribute(17, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    __builder4.AddContent(18, "Refresh");
                }));
                __builder3.CloseComponent();

                // The inner paper and table are left out entirely when the list is empty, which
                // includes a fetch that returned no content.
                if (_osiCompanies.Any())
                {
                    __builder3.OpenComponent<MudBlazor.MudPaper>(19);
                    __builder3.AddComponentParameter(20, "class", (object)"ma-4 pa-4");
                    __builder3.AddComponentParameter(21, "Elevation", (object)3);
                    __builder3.AddAttribute(22, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.OpenElement(23, "table");
                        __builder4.AddAttribute(24, "class", "osi-company-table");
                        __builder4.AddAttribute(25, "b-k2ztqybax4");
                        __builder4.OpenElement(26, "tbody");
                        __builder4.AddAttribute(27, "b-k2ztqybax4");
                        __builder4.AddMarkupContent(28, "<tr b-k2ztqybax4><th b-k2ztqybax4>ID</th>\r\n                        <th b-k2ztqybax4>Name</th>\r\n                        <th b-k2ztqybax4></th>\r\n                        <th b-k2ztqybax4></th>\r\n                        <th b-k2ztqybax4></th>\r\n                        <th b-k2ztqybax4></th></tr>");
                        // Each iteration gets its own osiCompany variable, so the button lambdas
                        // below capture that row and its Id rather than the last row in the list.
                        foreach (CompanyRow osiCompany in _osiCompanies)
                        {
                            __builder4.OpenElement(29, "tr");
                            __builder4.AddAttribute(30, "b-k2ztqybax4");
                            __builder4.OpenElement(31, "td");
                            __builder4.AddAttribute(32, "b-k2ztqybax4");
                            __builder4.AddContent(33, osiCompany.Id);
                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(34, "\r\n                            ");
                            __builder4.OpenElement(35, "td");
                            __builder4.AddAttribute(36, "b-k2ztqybax4");
                            __builder4.AddContent(37, osiCompany.Name);
                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(38, "\r\n                            ");
                            __builder4.OpenElement(39, "td");
                            __builder4.AddAttribute(40, "b-k2ztqybax4");

                            __builder4.OpenComponent<BrirobexButton>(41);
                            __builder4.AddComponentParameter(42, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => EditPageContent(osiCompany.Id)));
                            __builder4.AddAttribute(43, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(44, "Edit Page Content");
                            }));
                            __builder4.CloseComponent();

                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(45, "\r\n                            ");
                            __builder4.OpenElement(46, "td");
                            __builder4.AddAttribute(47, "b-k2ztqybax4");

                            __builder4.OpenComponent<BrirobexButton>(48);
                            __builder4.AddComponentParameter(49, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => EditForm(osiCompany.Id)));
                            __builder4.AddAttribute(50, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(51, "Edit Form");
                            }));
                            __builder4.CloseComponent();

                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(52, "\r\n                            ");
                            __builder4.OpenElement(53, "td");
                            __builder4.AddAttribute(54, "b-k2ztqybax4");

                            __builder4.OpenComponent<BrirobexButton>(55);
                            __builder4.AddComponentParameter(56, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => EditOsiJobs(osiCompany.Id)));
                            __builder4.AddAttribute(57, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(58, "Edit Jobs");
                            }));
                            __builder4.CloseComponent();

                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(59, "\r\n                            ");
                            __builder4.OpenElement(60, "td");
                            __builder4.AddAttribute(61, "b-k2ztqybax4");

                            __builder4.OpenComponent<BrirobexButton>(62);
                            __builder4.AddComponentParameter(63, "Type", (object)ButtonType.Secondary);
                            __builder4.AddComponentParameter(64, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => UploadMovements(osiCompany.Id)));
                            __builder4.AddAttribute(65, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(66, "Upload Movements");
                            }));
                            __builder4.CloseComponent();

                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(67, "\r\n                            ");
                            __builder4.OpenElement(68, "td");
                            __builder4.AddAttribute(69, "b-k2ztqybax4");
                            __builder4.OpenElement(70, "div");
                            __builder4.AddAttribute(71, "class", "d-flex align-center");
                            __builder4.AddAttribute(72, "style", "border: var(--web-mist) 1px solid;");
                            __builder4.AddAttribute(73, "b-k2ztqybax4");
                            __builder4.OpenElement(74, "div");
                            __builder4.AddAttribute(75, "class", "pl-4");
                            __builder4.AddAttribute(76, "style", "max-width: 250px;");
                            __builder4.AddAttribute(77, "b-k2ztqybax4");

                            __builder4.OpenComponent<MudBlazor.MudInput<string>>(78);
                            __builder4.AddComponentParameter(79, "Immediate", true);
                            __builder4.AddComponentParameter(80, "Label", "Property Id");
                            __builder4.AddComponentParameter(81, "Variant", (object)Variant.Outlined);
                            __builder4.AddComponentParameter(82, "Margin", (object)Margin.Normal);
                            // Value and ValueChanged bind the input to this row's
                            // PropertyIdToMonitor. With Immediate set, the row updates as the user
                            // types, which keeps the Disabled check on the Monitor Property button
                            // current.
                            __builder4.AddComponentParameter(83, "Value", osiCompany.PropertyIdToMonitor);
                            __builder4.AddComponentParameter(84, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => osiCompany.PropertyIdToMonitor = __value));
                            __builder4.CloseComponent();

                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(85, "\r\n                                    ");
                            __builder4.OpenElement(86, "div");
                            __builder4.AddAttribute(87, "class", "px-4");
                            __builder4.AddAttribute(88, "b-k2ztqybax4");

                            __builder4.OpenComponent<BrirobexButton>(89);
                            // Loading is read from the row, so only the clicked row's button shows
                            // as busy while its requests run.
                            __builder4.AddComponentParameter(90, "Loading", (object)osiCompany.Loading);
                            __builder4.AddComponentParameter(91, "Type", (object)ButtonType.Secondary);
                            __builder4.AddComponentParameter(92, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CreateConnection(osiCompany)));
                            // The button stays disabled while the input is null, empty or
                            // whitespace, so CreateConnection is only reached with text to split.
                            __builder4.AddComponentParameter(93, "Disabled", (object)string.IsNullOrWhiteSpace(osiCompany.PropertyIdToMonitor));
                            __builder4.AddAttribute(94, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddMarkupContent(95, "\r\n                                            Monitor Property\r\n                                        ");
                            }));
                            __builder4.CloseComponent();

                            __builder4.CloseElement();
                            
                            __builder4.AddMarkupContent(96, "\r\n                                    ");
                            // Shows the counts from the last CreateConnection run. Nothing appears
                            // before the first run or while a run is in progress. The newline
                            // between the counts renders as a space unless the styles preserve
                            // white space.
                            __builder4.AddContent(97, osiCompany.ResultString);
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                            
                        }
                        
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                    }));
                    __builder3.CloseComponent();
                }
            }));
            __builder2.CloseComponent();
            
            
            __builder2.AddMarkupContent(98, "\r\n    ");

            // A separate component follows the OSI paper inside the same authorized content and
            // receives only margin and padding classes.
            __builder2.OpenComponent<IdDeobfuscation>(99);
            __builder2.AddComponentParameter(100, "class", "ma-4 pa-4");
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Loads the list once when the page initializes; after that, only the Refresh button reloads
    /// it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetOsiCompanies();
    }

    /// <summary>
    /// Fetches company names and wraps each one in a CompanyRow. The response goes to ErrorService
    /// before its Content is read. A null Content yields an empty list, which hides the table. The
    /// method then requests a re-render so the new list is drawn.
    /// </summary>
    private async Task GetOsiCompanies()
    {
        var response = await HttpService.Get<List<CompanyNameDto>>("OsiSystemMaintenance/GetOsiCompanies", true);
        ErrorService.HandleAnyErrors(response);
        var companies = response.Content;
        _osiCompanies = companies?.Select(dto => new CompanyRow(dto)).ToList() ?? new List<CompanyRow>();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Posts one MonitorProperty request per comma-separated id in the row's input, one after
    /// another, and tallies the outcomes. For the input "12, 34,x", ids 12 and 34 are posted, since
    /// long.TryParse accepts surrounding spaces. "x" counts as a failure without any request being
    /// sent. If both posts return true, the row shows 2 Successes and 1 Failures.
    /// </summary>
    private async Task CreateConnection(CompanyRow row)
    {
        // Setting Loading and clearing the old result show on screen at the first await, because
        // Blazor re-renders a component when an event handler's task first yields.
        row.Loading = true;
        row.ResultString = null;
        var propertyIdsSplit = row.PropertyIdToMonitor.SplitCommas();
        int successes = 0;
        int failures = 0;
        foreach (var propertyIdString in propertyIdsSplit)
        {
            if (!long.TryParse(propertyIdString, out var propertyId))
            {
                failures++;
                continue;
            }

            // The URL carries the OSI company id and then the property id, e.g.
            // MonitorProperty/7/12 for company row 7 and property 12. The request body is null.
            var response = await HttpService.Post<bool>($"OsiSystemMaintenance/MonitorProperty/{row.Id}/{propertyId}", null);
            // Only Content is checked: any response whose Content is false counts as a failure,
            // and nothing is passed to ErrorService here.
            if (response.Content)
                successes++;
            else
                failures++;
        }

        row.ResultString = $"{successes} Successes\n{failures} Failures";
        // Clearing the input after the run disables the Monitor Property button again until new
        // ids are typed.
        row.PropertyIdToMonitor = null;
        row.Loading = false;
        // The final re-render shows the counts and turns off the row's loading state.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Navigates within the client app, with forceLoad false so there is no full page reload, to
    /// the form editor for the company; id 42 gives /SystemMaintenance/EditOsiFarm/42. It returns a
    /// completed Task only to match the async handler shape used when the button callback is
    /// created.
    /// </summary>
    private Task EditForm(long companyId)
    {
        NavigationManager.NavigateTo($"/SystemMaintenance/EditOsiFarm/{companyId}", forceLoad: false);
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Same pattern as EditForm, targeting the jobs page for the company, e.g.
    /// /SystemMaintenance/OsiJobs/42.
    /// </summary>
    private Task EditOsiJobs(long companyId)
    {
        NavigationManager.NavigateTo($"/SystemMaintenance/OsiJobs/{companyId}", forceLoad: false);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Same pattern, targeting the page-content editor for the company id.
    /// </summary>
    private Task EditPageContent(long companyId)
    {
        NavigationManager.NavigateTo($"/SystemMaintenance/OsiPageContent/{companyId}", forceLoad: false);
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Same pattern, targeting the movements upload page for the company id.
    /// </summary>
    private Task UploadMovements(long companyId)
    {
        NavigationManager.NavigateTo($"/SystemMaintenance/OsiUploadMovements/{companyId}", forceLoad: false);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Holds the view state for one table row. Id and Name are copied from the DTO once at
    /// construction and never change. PropertyIdToMonitor, ResultString and Loading are changed by
    /// the input binding and by CreateConnection.
    /// </summary>
    private class CompanyRow(CompanyNameDto company)
    {
        public long Id { get; } = company.Id;
        public string Name { get; } = company.Name;
        public string? PropertyIdToMonitor { get; set; }
        public string? ResultString { get; set; }
        public bool Loading { get; set; }
    }
}
