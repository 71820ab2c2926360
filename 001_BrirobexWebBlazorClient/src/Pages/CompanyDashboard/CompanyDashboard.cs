/*
 * Renders a per-company dashboard page with an all-time summary loaded once and a custom-period
 * section fetched for a chosen date range. OnInitializedAsync creates the download interop, loads
 * the all-time data, then loads the default period. Each render reads the two DTO fields: nothing
 * past the title is drawn until the first arrives, and nothing of the period section until the
 * second does. The period cards write their list parameters back into the period DTO, and the
 * export handlers send those same lists to the service and pass the returned file to the browser
 * download interop.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.CompanyDashboard;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.SystemMaintenance;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.CompanyDashboard;
using Portable.Dtos.Extensions;

namespace Brirobex.WebBlazor.Client.Pages.CompanyDashboard;

[Route("/companies/{CompanyId:long}/dashboard")]
public class CompanyDashboard : ComponentBase
{
    /// <summary>
    /// Defaults the custom period to the three months up to the moment the component is created, in
    /// local time. GetDateRangeDashboard turns it into UTC day bounds.
    /// </summary>
    private DateRange _datePickerRange = new DateRange(DateTime.Now.AddMonths(-3), DateTime.Now);
    /// <summary>
    /// Holds the all-time figures. While it is null, BuildAuthorizedContent stops after the page
    /// title.
    /// </summary>
    private CompanyDashboardDto _simpleDashboard;
    /// <summary>
    /// Holds the period figures. Each successful fetch replaces it, and the cards' StatsChanged
    /// callbacks change it in place, so the export handlers send what the cards last reported.
    /// </summary>
    private CompanyDashboardDto _dateRangeDashboard;
    /// <summary>
    /// Passed to the Apply button as its Loading parameter. It is set to true at the start of
    /// GetDateRangeDashboard and reset at its end.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Created in OnInitializedAsync before any data loads, so it is already set when the export
    /// buttons first render.
    /// </summary>
    private DownloadFileWrapper _downloadInterop;
    /// <summary>
    /// Given to the four period cards built inline. Cards built by AddMetricCard do not receive it.
    /// </summary>
    private const string CardStyle = "width: 100%; max-width: 550px";
    [Parameter] public long CompanyId { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IJSRuntime Js { get; set; }
    [Inject] private ICompanyDashboardService CompanyDashboardService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each sequence literal is tied to its source position so the renderer can match nodes
        // between renders. Gaps in the numbering do not matter.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-4 pa-4");
        builder.OpenComponent<LoggedInAuthorizeView>(2);
        // The page content is handed to LoggedInAuthorizeView as ChildContent, together with the
        // two system-admin roles.
        builder.AddComponentParameter(3, "Roles", new List<UserRoleType> { UserRoleType.SysAdmin, UserRoleType.SysAdminReadOnly });
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildAuthorizedContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildAuthorizedContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(5);
        builder.AddComponentParameter(6, "Title", "Customer Dashboard");
        builder.CloseComponent();

        // Until the all-time data has loaded, only the title is rendered.
        if (_simpleDashboard == null)
        {
            return;
        }

        builder.OpenComponent<MudPaper>(7);
        builder.AddComponentParameter(8, "Class", "pa-4");
        builder.AddComponentParameter(9, "Elevation", 3);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudText>(11);
            paper.AddComponentParameter(12, "Typo", Typo.h3);
            // Each fragment lambda gets its own builder, so its sequence numbers only need to be
            // unique inside that fragment.
            paper.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, _simpleDashboard.CompanyName)));
            paper.CloseComponent();

            paper.OpenElement(16, "div");
            paper.AddAttribute(17, "class", "d-flex");
            paper.OpenComponent<MudText>(18);
            paper.AddComponentParameter(19, "Typo", Typo.body1);
            paper.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, "Admins")));
            paper.CloseComponent();
            paper.OpenElement(23, "div");
            paper.AddAttribute(24, "class", "d-flex flex-wrap");
            // Adds one link per admin email. An empty list still shows the Admins label, with an
            // empty wrapper beside it.
            foreach (var adminEmail in _simpleDashboard.AdminEmails)
            {
                paper.OpenComponent<AccessUserLink>(25);
                paper.AddComponentParameter(26, "UserIdOrEmail", adminEmail);
                paper.AddComponentParameter(27, "Class", "px-1");
                paper.CloseComponent();
            }
            paper.CloseElement();
            paper.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(29);
        builder.AddComponentParameter(30, "Typo", Typo.h3);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, "All Time")));
        builder.CloseComponent();

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "d-flex flex-wrap gap-4");
        // Each call passes its own sequence. AddMetricCard wraps its frames in a region, so the
        // numbers inside it restart at 0 without clashing with these.
        AddMetricCard(builder, 36, "Properties", _simpleDashboard.Properties.GetMetricPairs());
        AddMetricCard(builder, 40, "People", _simpleDashboard.Teams.GetMetricPairs());
        AddMetricCard(builder, 44, "Risks", _simpleDashboard.Risks.GetMetricPairs());
        AddMetricCard(builder, 48, "Blocks", _simpleDashboard.Blocks.GetMetricPairs());
        // The check-in questions card appears only when the DTO's feature flag is set. Its
        // sequence 51 stays reserved either way, so the cards around it keep their numbers.
        if (_simpleDashboard.CheckInQuestions.IsFeatureEnabled)
        {
            AddMetricCard(builder, 51, "Check-in Questions", _simpleDashboard.CheckInQuestions.GetMetricPairs());
        }
        AddMetricCard(builder, 54, "Tasks", _simpleDashboard.Tasks.GetMetricPairs());
        builder.CloseElement();

        // The all-time section is still shown when period data is missing. The custom-period
        // section waits for that data.
        if (_dateRangeDashboard == null)
        {
            return;
        }

        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "pa-4 d-flex align-center flex-wrap gap-4");
        builder.AddAttribute(59, "style", "max-width: 1000px;");
        builder.OpenComponent<MudText>(60);
        builder.AddComponentParameter(61, "Typo", Typo.h3);
        builder.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, "Custom Period")));
        builder.CloseComponent();
        builder.OpenComponent<DateRangePicker>(65);
        builder.AddComponentParameter(66, "DateRange", _datePickerRange);
        // Changing the picker only updates the field. Nothing is fetched until Apply is clicked.
        builder.AddComponentParameter(67, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, value => _datePickerRange = value));
        builder.CloseComponent();
        builder.OpenComponent<BrirobexButton>(69);
        builder.AddComponentParameter(70, "Loading", _loading);
        // Apply reruns GetDateRangeDashboard with whatever range the picker last reported.
        builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetDateRangeDashboard));
        builder.AddComponentParameter(72, "Size", ButtonSize.Small);
        builder.AddAttribute(73, "ChildContent", (RenderFragment)(text => text.AddContent(74, "Apply")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "d-flex flex-wrap gap-4");
        AddMetricCard(builder, 78, "Check-ins", _dateRangeDashboard.CheckIns.GetMetricPairs());

        builder.OpenComponent<SysAdminMetricDashboardCard>(82);
        builder.AddComponentParameter(83, "Title", "Incidents");
        builder.AddComponentParameter(84, "CardStyle", CardStyle);
        builder.AddAttribute(85, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<IncidentMetrics>(86);
            card.AddComponentParameter(87, "TotalIncidents", _dateRangeDashboard.TotalIncidents);
            // The bool passed with ExportClicked is not used, because the handler takes no
            // parameter.
            card.AddComponentParameter(88, "ExportClicked", EventCallback.Factory.Create<bool>(this, ExportCompanyIncidentsMetrics));
            card.AddComponentParameter(89, "Stats", _dateRangeDashboard.Incidents);
            // Writes the child's list back into the period DTO, so ExportCompanyIncidentsMetrics
            // sends the list as the card last reported it rather than as fetched. The three cards
            // below follow the same pattern.
            card.AddComponentParameter(90, "StatsChanged", EventCallback.Factory.Create<List<IncidentStatDto>>(this, value => _dateRangeDashboard.Incidents = value));
            card.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<SysAdminMetricDashboardCard>(92);
        builder.AddComponentParameter(93, "Title", "Incident Types");
        builder.AddComponentParameter(94, "CardStyle", CardStyle);
        builder.AddAttribute(95, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<IncidentTypeMetrics>(96);
            card.AddComponentParameter(97, "TotalIncidents", _dateRangeDashboard.TotalIncidents);
            card.AddComponentParameter(98, "ExportClicked", EventCallback.Factory.Create<bool>(this, ExportIncidentTypesMetrics));
            card.AddComponentParameter(99, "Stats", _dateRangeDashboard.IncidentTypes);
            card.AddComponentParameter(100, "StatsChanged", EventCallback.Factory.Create<List<IncidentTypeStatDto>>(this, value => _dateRangeDashboard.IncidentTypes = value));
            card.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<SysAdminMetricDashboardCard>(102);
        builder.AddComponentParameter(103, "Title", "Unmanaged Risks");
        builder.AddComponentParameter(104, "CardStyle", CardStyle);
        builder.AddAttribute(105, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<UnmanagedRiskMetrics>(106);
            // Unlike the incident cards, this card takes its total from the nested UnmanagedRisks
            // object.
            card.AddComponentParameter(107, "TotalRisks", _dateRangeDashboard.UnmanagedRisks.NumUnmanagedRisks);
            card.AddComponentParameter(108, "ExportClicked", EventCallback.Factory.Create<bool>(this, ExportUnmanagedRiskMetrics));
            card.AddComponentParameter(109, "Stats", _dateRangeDashboard.UnmanagedRisks.Stats);
            card.AddComponentParameter(110, "StatsChanged", EventCallback.Factory.Create<List<UnmanagedRiskStatDto>>(this, value => _dateRangeDashboard.UnmanagedRisks.Stats = value));
            card.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<SysAdminMetricDashboardCard>(112);
        builder.AddComponentParameter(113, "Title", "Check-Ins Champions");
        builder.AddComponentParameter(114, "CardStyle", CardStyle);
        builder.AddAttribute(115, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CheckInsChampionsMetrics>(116);
            card.AddComponentParameter(117, "TotalCheckIns", _dateRangeDashboard.CheckIns.NumCheckIns);
            card.AddComponentParameter(118, "ExportClicked", EventCallback.Factory.Create<bool>(this, ExportCheckInChampionMetrics));
            card.AddComponentParameter(119, "Stats", _dateRangeDashboard.CheckIns.CheckInChampions);
            card.AddComponentParameter(120, "StatsChanged", EventCallback.Factory.Create<List<CheckInChampionStatDto>>(this, value => _dateRangeDashboard.CheckIns.CheckInChampions = value));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds one generic card from a title and label/value pairs. OpenRegion gives the inner
    /// frames their own sequence space, so the caller's sequence only needs to be unique among its
    /// siblings.
    /// </summary>
    private static void AddMetricCard(RenderTreeBuilder builder, int sequence, string title, IEnumerable<KeyValuePair<string, NumericValueDto>> metrics)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<SysAdminMetricDashboardCard>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "Metrics", metrics);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // The interop is created first, so DownloadFile can use it for any later export.
        _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);

        // A first render may already have happened with only the title showing. This assignment
        // and the following fetch bring in the rest.
        _simpleDashboard = await CompanyDashboardService.GetCompanySimpleDashboard(CompanyId);

        // Loads the default three-month period right away instead of waiting for Apply.
        await GetDateRangeDashboard();
    }

    private async Task GetDateRangeDashboard()
    {
        _loading = true;

        // If the picker range is missing either end, the fetch is skipped and the previous period
        // data stays on screen.
        if (_datePickerRange.Start.HasValue && _datePickerRange.End.HasValue)
        {
            // The start is sent as the start of its local day and the end as the last second of
            // its local day. For example, a range ending on day D sends D at 23:59:59 local time.
            // Both values are then converted to UTC using the machine's time zone.
            _dateRangeDashboard = await CompanyDashboardService.GetCompanyDateRangeDashboard(CompanyId, new CompanyDashboardFilterDto
            {
                StartDateUtc = _datePickerRange.Start.Value.Date.ToUniversalTime(),
                EndDateUtc = _datePickerRange.End.Value.Date.AddDays(1).AddSeconds(-1).ToUniversalTime()
            });

            // Requests a render once the new DTO is in place. InvokeAsync runs it through the
            // component's dispatcher.
            await InvokeAsync(StateHasChanged);
        }


        // Reset once the method reaches its end, whether or not the fetch ran.
        _loading = false;
    }

    private async Task ExportCompanyIncidentsMetrics()
    {
        // Sends the list as it is currently held, which the card may have replaced through
        // StatsChanged.
        var file = await CompanyDashboardService.DownloadIncidentsStats(CompanyId, _dateRangeDashboard.Incidents);
        await DownloadFile(file);
    }

    private async Task ExportIncidentTypesMetrics()
    {
        var file = await CompanyDashboardService.DownloadIncidentTypeStats(CompanyId, _dateRangeDashboard.IncidentTypes);
        await DownloadFile(file);
    }

    private async Task ExportUnmanagedRiskMetrics()
    {
        var file = await CompanyDashboardService.DownloadUnmanagedRiskStats(CompanyId, _dateRangeDashboard.UnmanagedRisks.Stats);
        await DownloadFile(file);
    }

    private async Task ExportCheckInChampionMetrics()
    {
        var file = await CompanyDashboardService.DownloadCheckInChampionStats(CompanyId,
            _dateRangeDashboard.CheckIns.CheckInChampions);
        await DownloadFile(file);
    }

    /// <summary>
    /// Every export ends here. A returned file goes to the browser through the interop under the
    /// file name the service gave it, and a null result shows an error snackbar instead.
    /// </summary>
    private async Task DownloadFile(FileDto file)
    {
        if (file != null)
        {
            await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
        }
        else
        {
            Snackbar.Add("Something went wrong", Severity.Error);
        }
    }
}
