/*
 * Turns a link carrying dateFrom and dateTo query values into a download of the logged-in user's
 * check-in report, then navigates away. A missing value or a date that fails to parse sends the
 * user to the home page. Otherwise the report is requested, downloaded through the interop wrapper
 * when one is returned, and the user is sent to reporting/. While this runs, the page shows only a
 * title and a spinner.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

[Route("/weekly-visitor-reporting")]
[Route("/Farm/WeeklyVisitorReporting")]
public class PropertyVisitorReportingRedirect : ComponentBase
{
    [Inject] private IUserService _userService { get; set; }
    [Inject] private IReportService _reportService { get; set; }
    [Inject] private IJSRuntime _js { get; set; }
    [Inject] private NavigationManager _navigationManager { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var query = QueryHelpers.ParseQuery(new Uri(_navigationManager.Uri).Query);

        // Both keys must be present; a key with an empty value passes here but fails the parse
        // below.
        if (!query.TryGetValue("dateFrom", out var qDateFrom) || !query.TryGetValue("dateTo", out var qDateTo))
        {
            // Not correctly formatted params
            _navigationManager.NavigateTo("/", false, false);
            return;
        }

        // Parsing follows the current culture's date rules.
        if (DateTime.TryParse(qDateFrom, out var dateFrom) && DateTime.TryParse(qDateTo, out var dateTo))
        {
            // The download wrapper is created before the report is requested, whether or not a
            // report comes back.
            var downloadInterop = await DownloadFileWrapper.CreateInstance(_js);
            var user = await _userService.GetLoggedInUserAsync();
            // The weekly visitor report is the check-ins report.
            var report = await _reportService.GetReportsForUser(user.UserId, dateFrom, dateTo, ReportType.CheckIn);
            // With no report nothing is downloaded, but navigation to reporting still happens.
            if (report != null)
            {
                await downloadInterop.DownloadAs(report.FileName, report.Bytes);
            }
            // The relative path resolves against the app's base URI, and neither a forced reload
            // nor history replacement is requested.
            _navigationManager.NavigateTo($"reporting/", false, false);

        }
        else
        {
            // Invalid date parameters, navigate to home page
            _navigationManager.NavigateTo("/", false, false);
        }
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Brirobex.WebBlazor.Components.Shared.BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", Resource.PropertyReporting);
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n\r\n");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "d-flex align-center justify-center h100");
        __builder.OpenComponent<MudBlazor.MudProgressCircular>(5);
        __builder.AddComponentParameter(6, "Indeterminate", true);
        __builder.AddComponentParameter(7, "Color", MudBlazor.Color.Primary);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
