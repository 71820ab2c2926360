/*
 * Blazor page, built by hand in BuildRenderTree, where an admin picks report types, review levels,
 * a date range, a photo option, properties, teams or a company, and an export format, and then
 * downloads the generated report. OnInitializedAsync loads the logged-in user and the download
 * interop once. OnParametersSetAsync reads that user to check roles, loads properties, teams and
 * the company choice, and may preselect a report type from the sub-route. Selector callbacks write
 * straight into private fields. The SelectedReportTypes and SelectedExportType setters also clear
 * or reset dependent choices, and the next render shows the result. DownloadReport packs every
 * field into a ReportFilterDto, asks the report service for a file and hands its bytes to the
 * interop to save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Extensions;
using Portable.Dtos.Reports;
using Portable.Dtos.User;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Models = Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Client.Pages.Reporting;

/// <summary>
/// The route CompanyId is not used as given, because OnParametersSetAsync overwrites it with the
/// user's active company id.
/// </summary>
[Route("/reporting")]
[Route("/reporting/{SubRoute}")]
[Route("/reporting/companies/{CompanyId:long}/{SubRoute}")]
public class ReportingPage : ComponentBase
{
    [Inject] private IJSRuntime Js { get; set; } = null!;

    [Inject] private ISnackbar Snackbar { get; set; } = null!;

    [Inject] private ITeamService TeamService { get; set; } = null!;

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    [Inject] private IReportService ReportService { get; set; } = null!;

    [Inject] private IUserService UserService { get; set; } = null!;

    [Parameter] public long CompanyId { get; set; }

    [Parameter] public string? SubRoute { get; set; }

    /// <summary>
    /// Picking CSV or Excel forces the photo option to No. The photo radios are then disabled
    /// through IsIncludePhotosOptionDisabled, so the user cannot turn photos back on until PDF is
    /// chosen again. Only the ExportTypeSelector callback goes through this setter; DownloadReport
    /// and the disabled check read the backing field.
    /// </summary>
    private ExportFileType SelectedExportType
    {
        get => _selectedExportType;
        set
        {
            _selectedExportType = value;
      
            if(_selectedExportType == ExportFileType.Csv || _selectedExportType == ExportFileType.Excel)
            {
                _includePhotos = YesOrNoOption.No; 
            }
        }
    }

    /// <summary>
    /// The handler runs before the field is assigned, so it sees the new set as value and the old
    /// set through this getter. In the other order every "just deselected" check would compare the
    /// new set with itself and always be false.
    /// </summary>
    private IEnumerable<ReportType> SelectedReportTypes
    {
        get => _selectedReportTypes;
        set
        {
            OnSelectedTypesChanged(value);
            _selectedReportTypes = value;
        }
    }

    /// <summary>
    /// The team selector shows only when TeamVettingRisks is the one and only selected type. For
    /// example {TeamVettingRisks} shows it, but {TeamVettingRisks, Incidents} hides it.
    /// </summary>
    private bool IsTeamsVisible
    {
        get => _allowedToViewTeams &&
               SelectedReportTypes.Contains(ReportType.TeamVettingRisks) &&
               SelectedReportTypes.Count() == 1;
    }

    /// <summary>
    /// Same rule for the company selector: the user must be a company admin and Incidents must be
    /// the only selected type.
    /// </summary>
    private bool IsCompanyVisible
    {
        get => _isCompanyAdmin &&
               SelectedReportTypes.Contains(ReportType.Incidents) &&
               SelectedReportTypes.Count() == 1;
    }

    private bool IsIncludePhotosOptionDisabled
    {
        get => _selectedExportType == ExportFileType.Csv || _selectedExportType == ExportFileType.Excel;
    }

    /// <summary>
    /// A shared static fragment that draws a grey MudDivider. Its sequence numbers are local to the
    /// fragment, so using it several times in one render does not clash with the page's own
    /// numbers.
    /// </summary>
    private static readonly RenderFragment Divider = builder =>
    {
        builder.OpenComponent<MudDivider>(0);
        builder.AddComponentParameter(1, "Class", "border-gray-200");
        builder.CloseComponent();
    };

    private Models.Companies.SelectableCompany? _selectedCompany;
    /// <summary>
    /// Both review levels start at the enum default. OnSelectedTypesChanged later resets them to
    /// ReviewedLevel.All when their report type is dropped.
    /// </summary>
    private ReviewedLevel _riskReviewedLevel;
    private ReviewedLevel _incidentReviewedLevel;
    private ExportFileType _selectedExportType = ExportFileType.Pdf;
    private YesOrNoOption _includePhotos = YesOrNoOption.No;
    /// <summary>
    /// Null until OnInitializedAsync finishes, and every later member reads it without a check.
    /// </summary>
    private UserInfoDto _user = null!;
    private List<SelectableTeam> _teams = new();
    private IEnumerable<SelectableTeam> _selectedTeams = new HashSet<SelectableTeam>();
    private List<PropertyTextDto> _properties = new();
    private IEnumerable<PropertyTextDto> _selectedProperties = new HashSet<PropertyTextDto>();
    private List<Models.Companies.SelectableCompany> _companies = new();
    private DownloadFileWrapper _downloadInterop = null!;
    private IEnumerable<ReportType> _selectedReportTypes = new HashSet<ReportType>();
    /// <summary>
    /// By default the range runs from one month before today to the end value that
    /// AddDayMinusSecond builds from today, both converted with ToLocalTime.
    /// </summary>
    private DateRange _selectedDateRange = new(DateTime.Today.AddMonths(-1).ToLocalTime(),
        DateTime.Today.AddDayMinusSecond().ToLocalTime());
    private bool _biosecurityEnabled;
    /// <summary>
    /// Both loading flags start true so the selectors show a loading state until
    /// OnParametersSetAsync has fetched its data.
    /// </summary>
    private bool _loadingTeams = true;
    private bool _loadingProperties = true;
    private bool _downloading;
    private bool _allowedToViewTeams;
    private bool _isCompanyAdmin;
    private bool _isPayingForTeams;
    private bool _isCompanyIncidentsEnabled;

    /// <summary>
    /// With no active company this is false. Otherwise it asks whether the user is admin of that
    /// company. The result is passed to the incident review selector as CanIncludeArchivedOnly.
    /// </summary>
    private bool CanIncludeArchivedIncidents
    {
        get
        {
            if (_user.ActiveCompanyId == null)
            {
                return false;
            }

            return _user.IsAdminForCompany(_user.ActiveCompanyId.Value);
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per call site, as Blazor's diffing expects, and each conditional
    /// block keeps its own range. The selected types are copied into a list once so every check
    /// below sees the same set.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var selectedTypes = SelectedReportTypes.ToList();
        var risksSelected = selectedTypes.Contains(ReportType.TeamVettingRisks);
        var incidentsSelected = selectedTypes.Contains(ReportType.Incidents);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column pa-8");

        builder.OpenComponent<PageHeader>(2);
        builder.AddComponentParameter(3, "Header", Resource.Reporting);
        builder.AddComponentParameter(4, "SubHeader", Resource.ReportingSubheader);
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "d-flex flex-column flex-grow-1 pt-8 gap-6");
        builder.AddAttribute(7, "style", "max-width: 600px;");

        builder.OpenComponent<MultipleReportTypeSelector>(8);
        builder.AddComponentParameter(9, "IsBiosecurityEnabled", _biosecurityEnabled);
        builder.AddComponentParameter(10, "SelectedTypes", SelectedReportTypes);
        // The callback assigns through the SelectedReportTypes setter, not the field, so dependent
        // teams, company and review levels are reset before the next render.
        builder.AddComponentParameter(11, "SelectedTypesChanged",
            EventCallback.Factory.Create<IEnumerable<ReportType>>(this, value => SelectedReportTypes = value));
        builder.CloseComponent();

        // Each review-level selector appears only while its report type is selected, with a
        // labeller that maps the levels to risk or incident wording.
        if (risksSelected)
        {
            builder.OpenComponent<ReviewLevelSelector>(12);
            builder.AddComponentParameter(13, "ToStringFunc", new Func<ReviewedLevel, string>(RiskStringFunc));
            builder.AddComponentParameter(14, "ReportType", ReportType.TeamVettingRisks);
            builder.AddComponentParameter(15, "SelectedType", _riskReviewedLevel);
            builder.AddComponentParameter(16, "SelectedTypeChanged",
                EventCallback.Factory.Create<ReviewedLevel>(this, value => _riskReviewedLevel = value));
            builder.CloseComponent();
        }

        if (incidentsSelected)
        {
            builder.OpenComponent<ReviewLevelSelector>(17);
            builder.AddComponentParameter(18, "ToStringFunc", new Func<ReviewedLevel, string>(IncidentStringFunc));
            builder.AddComponentParameter(19, "ReportType", ReportType.Incidents);
            builder.AddComponentParameter(20, "CanIncludeArchivedOnly", CanIncludeArchivedIncidents);
            builder.AddComponentParameter(21, "SelectedType", _incidentReviewedLevel);
            builder.AddComponentParameter(22, "SelectedTypeChanged",
                EventCallback.Factory.Create<ReviewedLevel>(this, value => _incidentReviewedLevel = value));
            builder.CloseComponent();
        }

        builder.AddContent(23, Divider);

        // The picker hands back a whole new DateRange, which replaces the field. A range with a
        // missing start or end is only caught when Download is pressed.
        builder.OpenComponent<DateRangePicker>(24);
        builder.AddComponentParameter(25, "FullWidth", true);
        builder.AddComponentParameter(26, "DateRange", _selectedDateRange);
        builder.AddComponentParameter(27, "DateRangeChanged",
            EventCallback.Factory.Create<DateRange>(this, value => _selectedDateRange = value));
        builder.CloseComponent();

        // The photo question appears only for risk or incident reports. The setter has already
        // forced the value to No for CSV and Excel, and both radios are disabled then.
        if (risksSelected || incidentsSelected)
        {
            builder.OpenElement(28, "div");

            builder.OpenComponent<BrirobexText>(29);
            builder.AddComponentParameter(30, "Class", "pb-2");
            builder.AddComponentParameter(31, "Color", (FontColor?)FontColor.Secondary);
            builder.AddComponentParameter(32, "ChildContent",
                (RenderFragment)(text => text.AddContent(0, Resource.IncludePhotosInReport)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexRadioGroup<YesOrNoOption>>(33);
            builder.AddComponentParameter(34, "Layout", RadioGroupLayout.Horizontal);
            builder.AddComponentParameter(35, "Style", "max-width: 14.525rem");
            builder.AddComponentParameter(36, "SelectedValue", _includePhotos);
            builder.AddComponentParameter(37, "SelectedValueChanged",
                EventCallback.Factory.Create<YesOrNoOption>(this, value => _includePhotos = value));
            builder.AddComponentParameter(38, "ChildContent", (RenderFragment)(options =>
            {
                options.OpenComponent<BrirobexRadio<YesOrNoOption>>(0);
                options.AddComponentParameter(1, "Disabled", IsIncludePhotosOptionDisabled);
                options.AddComponentParameter(2, "Value", YesOrNoOption.No);
                options.AddComponentParameter(3, "ChildContent",
                    (RenderFragment)(label => label.AddContent(0, Resource.No)));
                options.CloseComponent();

                options.OpenComponent<BrirobexRadio<YesOrNoOption>>(4);
                options.AddComponentParameter(5, "Disabled", IsIncludePhotosOptionDisabled);
                options.AddComponentParameter(6, "Value", YesOrNoOption.Yes);
                options.AddComponentParameter(7, "ChildContent",
                    (RenderFragment)(label => label.AddContent(0, Resource.Yes)));
                options.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.AddContent(39, Divider);

        // Properties and teams or a company are mutually exclusive. This selector locks once any
        // team or a company is chosen, and the team and company selectors lock once any property
        // is chosen.
        builder.OpenComponent<MultiplePropertySelector>(40);
        builder.AddComponentParameter(41, "Properties", _properties);
        builder.AddComponentParameter(42, "Loading", _loadingProperties);
        builder.AddComponentParameter(43, "Disabled", _selectedTeams.Any() || _selectedCompany != null);
        builder.AddComponentParameter(44, "SelectedProperties", _selectedProperties);
        builder.AddComponentParameter(45, "SelectedPropertiesChanged",
            EventCallback.Factory.Create<IEnumerable<PropertyTextDto>>(this, value => _selectedProperties = value));
        builder.CloseComponent();

        // The teams block follows the IsTeamsVisible rule. Its hint text waits until loading is
        // done and then shows either an upgrade link, for paying companies, or an explanation with
        // contact links.
        if (IsTeamsVisible)
        {
            builder.AddContent(46, Divider);

            builder.OpenElement(47, "div");

            builder.OpenComponent<MultipleTeamSelector>(48);
            builder.AddComponentParameter(49, "Teams", _teams);
            builder.AddComponentParameter(50, "Loading", _loadingTeams);
            builder.AddComponentParameter(51, "Label", Resource.SelectTeamToReport);
            // Without the team plan the selector stays disabled, and the team list also stays
            // empty because OnParametersSetAsync never requests it.
            builder.AddComponentParameter(52, "Disabled", !_isPayingForTeams || _selectedProperties.Any());
            builder.AddComponentParameter(53, "SelectedTeams", _selectedTeams);
            builder.AddComponentParameter(54, "SelectedTeamsChanged",
                EventCallback.Factory.Create<IEnumerable<SelectableTeam>>(this, value => _selectedTeams = value));
            builder.CloseComponent();

            if (!_loadingTeams)
            {
                if (_isPayingForTeams)
                {
                    builder.OpenComponent<BrirobexText>(55);
                    builder.AddComponentParameter(56, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(0, Resource.CantFindThem);
                        text.AddContent(1, " ");
                        text.AddContent(2, Resource.UpgradeTeamPlanVia);
                        text.AddContent(3, " ");
                        text.OpenComponent<MudLink>(4);
                        text.AddComponentParameter(5, "Href", PageUrls.Community.InternalTeams);
                        text.AddComponentParameter(6, "ChildContent",
                            (RenderFragment)(link => link.AddContent(0, Resource.GoToTeams)));
                        text.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<BrirobexText>(57);
                    builder.AddComponentParameter(58, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(0, Resource.YouDontHaveATeamsAccountLearnMoreAboutTeams);
                        text.AddContent(1, " ");
                        text.OpenComponent<MudLink>(2);
                        text.AddComponentParameter(3, "Href", InfoWebsiteUrls.WhatIsTeams ?? "");
                        text.AddComponentParameter(4, "Target", "_blank");
                        text.AddComponentParameter(5, "ChildContent",
                            (RenderFragment)(link => link.AddContent(0, Resource.Here.ToLowerInvariant())));
                        text.CloseComponent();
                        text.AddContent(6, " ");
                        text.AddContent(7, Resource.OrToUpgrade);
                        text.AddContent(8, " ");
                        text.OpenComponent<MudLink>(9);
                        text.AddComponentParameter(10, "Href", MarketingWebsiteUrls.ContactUs ?? "");
                        text.AddComponentParameter(11, "Target", "_blank");
                        text.AddComponentParameter(12, "ChildContent",
                            (RenderFragment)(link => link.AddContent(0, Resource.ContactUs.ToLowerInvariant())));
                        text.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
        }

        // _companies holds at most the active company and is filled only when company incidents
        // are enabled. Otherwise the list is empty, the selector is disabled and the upgrade
        // message below appears.
        if (IsCompanyVisible)
        {
            builder.AddContent(59, Divider);

            builder.OpenElement(60, "div");

            builder.OpenComponent<CompanySelector>(61);
            builder.AddComponentParameter(62, "Companies", _companies);
            builder.AddComponentParameter(63, "Disabled", !_companies.Any() || _selectedProperties.Any());
            // The company selector reuses the property loading flag, since the company list is
            // built in the same pass after properties arrive.
            builder.AddComponentParameter(64, "Loading", _loadingProperties);
            builder.AddComponentParameter(65, "SelectedCompany", _selectedCompany);
            builder.AddComponentParameter(66, "SelectedCompanyChanged",
                EventCallback.Factory.Create<Models.Companies.SelectableCompany>(this, value => _selectedCompany = value));
            builder.CloseComponent();

            if (!_isCompanyIncidentsEnabled)
            {
                builder.OpenComponent<BrirobexText>(67);
                builder.AddComponentParameter(68, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(0, Resource.YouDontHaveAccessToCompanyIncidentsToUpgrade);
                    text.AddContent(1, " ");
                    text.OpenComponent<MudLink>(2);
                    text.AddComponentParameter(3, "Href", MarketingWebsiteUrls.ContactUs ?? "");
                    text.AddComponentParameter(4, "Target", "_blank");
                    text.AddComponentParameter(5, "ChildContent",
                        (RenderFragment)(link => link.AddContent(0, Resource.ContactUs.ToLowerInvariant())));
                    text.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        builder.AddContent(69, Divider);

        builder.OpenComponent<ExportTypeSelector>(70);
        builder.AddComponentParameter(71, "Loading", _loadingProperties);
        builder.AddComponentParameter(72, "SelectedType", SelectedExportType);
        // Routed through the SelectedExportType setter so that choosing CSV or Excel also forces
        // the photo option off.
        builder.AddComponentParameter(73, "SelectedTypeChanged",
            EventCallback.Factory.Create<ExportFileType>(this, value => SelectedExportType = value));
        builder.CloseComponent();

        builder.AddContent(74, Divider);

        builder.OpenComponent<BrirobexButton>(75);
        builder.AddComponentParameter(76, "Class", "ml-auto");
        builder.AddComponentParameter(77, "Type", ButtonType.Primary);
        // DownloadReport runs as an EventCallback, so the component re-renders when it completes.
        // The finally block in DownloadReport also requests a render on its own.
        builder.AddComponentParameter(78, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadReport));
        builder.AddComponentParameter(79, "Disabled", DownloadButtonDisabled());
        builder.AddComponentParameter(80, "Loading", _downloading);
        builder.AddComponentParameter(81, "ChildContent",
            (RenderFragment)(content => content.AddContent(0, Resource.Download)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Runs once per component instance and finishes before the first OnParametersSetAsync, which
    /// relies on _user being set here. The interop wrapper made here is the one DownloadReport
    /// uses.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _user = await UserService.GetLoggedInUserAsync(false);
        _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);
    }

    /// <summary>
    /// Runs again whenever route parameters change, for example when moving between sub-routes
    /// while the page stays mounted, so all data is reloaded and the sub-route selection reapplied.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // This local check is wider than the _isCompanyAdmin field set below. It also admits team
        // leaders and property admins, while the field holds only IsCompanyAdmin.
        var isCompanyAdmin = _user.IsTeamLeader || _user.IsCompanyAdmin || _user.IsPropertyAdminInAnyTeamForAnyCompany;
        if (_user.ActiveCompanyId == null || !isCompanyAdmin)
        {
            // On redirect every flag keeps its earlier value and the loading flags stay true.
            Snackbar.Add(ErrorCode.MustBeCompanyAdminToViewPage.GetLocalizedDescription(), Severity.Error);
            NavigationManager.NavigateToHome();
            return;
        }

        _isCompanyAdmin = _user.IsCompanyAdmin;
        _allowedToViewTeams = _user.IsCompanyAdmin || _user.IsTeamLeader;
        _isPayingForTeams = _user.ActiveCompanyHasTeamLocator;
        _isCompanyIncidentsEnabled = _user.ActiveCompanyHasCompanyIncidentsEnabled;
        CompanyId = _user.ActiveCompanyId.Value;

        Task<TeamListDto>? teamListTask = null;

        // The team request starts before properties are awaited, so the two calls overlap. It is
        // awaited further down only if it was started.
        if (_allowedToViewTeams && _isPayingForTeams)
        {
            teamListTask = TeamService.GetTeamLocatorTeams(CompanyId);
        }

        var properties = await UserService.GetPropertiesForUser();

        // Properties are sorted by name for the selector, and clearing the loading flag here
        // enables the property, company and export selectors.
        _properties = properties.OrderBy(p => p.Name).ToList();
        _loadingProperties = false;

        // ActiveCompany is assumed non-null here, since the active company id was checked above.
        // The list wraps just that one company.
        if (_isCompanyAdmin && _isCompanyIncidentsEnabled)
        {
            var company = _user.ActiveCompany!;

            _companies = new List<Models.Companies.SelectableCompany>(1)
            {
                new()
                {
                    Company = new CompanyNameDto { Id = company.Id, Name = company.Name }
                }
            };
        }

        if (_allowedToViewTeams && _isPayingForTeams && teamListTask != null)
        {
            var teamList = await teamListTask;
            // Each team becomes an unselected SelectableTeam, sorted by name. Teams previously
            // picked in _selectedTeams are not matched against the new list.
            _teams = teamList.Teams.Select(t => new SelectableTeam { Id = t.Id, Name = t.Name, Selected = false })
                .OrderBy(t => t.Name)
                .ToList();
        }

        // Cleared even when no team request was made, so users without the team plan still see the
        // explanation text.
        _loadingTeams = false;

        _biosecurityEnabled = _user.ActiveCompanyHasMonitoringCompany;

        // An empty sub-route leaves the current selection as it is.
        if (string.IsNullOrEmpty(SubRoute))
        {
            return;
        }

        // The assignment goes through the setter, so the reset rules run. For example, moving from
        // "incidents" to "team-risks" clears the chosen company and sets the incident level back
        // to All. An unknown sub-route re-assigns the current set, which resets nothing.
        SelectedReportTypes = SubRoute switch
        {
            "team-risks" => new HashSet<ReportType>
                { ReportType.TeamVettingRisks },
            "property" => new HashSet<ReportType> { ReportType.Properties },
            "incidents" => new HashSet<ReportType> { ReportType.Incidents },
            _ => SelectedReportTypes
        };
    }

    /// <summary>
    /// A range with a missing start or end stops the download with a snackbar error before any
    /// request is made.
    /// </summary>
    private async Task DownloadReport()
    {
        if (_selectedDateRange.Start == null || _selectedDateRange.End == null)
        {
            Snackbar.Add(Resource.FillOutDateField, Severity.Error);
            return;
        }

        // Both UTC and local copies of the dates are sent. Exactly one export type is put in the
        // set, and CompanyId is null when no company is selected.
        var reportFilter = new ReportFilterDto
        {
            ReportType = SelectedReportTypes,
            DateFromUtc = _selectedDateRange.Start.GetValueOrDefault().ToUniversalTime(),
            DateToUtc = _selectedDateRange.End.GetValueOrDefault().ToUniversalTime(),
            DateFromLocal = _selectedDateRange.Start.GetValueOrDefault(),
            DateToLocal = _selectedDateRange.End.GetValueOrDefault(),

            SelectedPropertyIds = _selectedProperties.Select(propertyTextDto => propertyTextDto.Id).ToHashSet(),
            ExportFileTypes = new HashSet<ExportFileType> { _selectedExportType },
            SelectedTeamIds = _selectedTeams.Select(team => team.Id).ToHashSet(),
            CompanyId = _selectedCompany?.Company.Id,
            IsFromFeaturePage = false,
            RiskReviewedLevel = _riskReviewedLevel,
            IncidentReviewedLevel = _incidentReviewedLevel,
            IncludePhotos = _includePhotos == YesOrNoOption.Yes 
        };

        // The flag puts the button into its loading state. The finally block resets it and
        // re-renders through InvokeAsync even if the service throws, and the exception still
        // propagates to the caller.
        _downloading = true;
        try
        {
            var file = await ReportService.GetReportsForFilter(reportFilter);
            // A null file ends the download silently, with no file saved and no message.
            if (file != null)
            {
                await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
                Snackbar.Add(Resource.Downloaded, Severity.Success);
            }
        }
        finally
        {
            _downloading = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// The button needs at least one report type and at least one target, meaning a property, a
    /// team or a company. For example Incidents with a company and no properties enables it, while
    /// Properties with nothing picked leaves it disabled.
    /// </summary>
    private bool DownloadButtonDisabled()
    {
        var noSelectedTypes = !SelectedReportTypes.Any();
        var noSelectedProperties = !_selectedProperties.Any() && !_selectedTeams.Any() && _selectedCompany == null;

        return noSelectedTypes || noSelectedProperties;
    }

    /// <summary>
    /// Compares the incoming set (value) with the still-current SelectedReportTypes. Trace: old
    /// {TeamVettingRisks} with teams chosen, new {TeamVettingRisks, Properties}. "Just deselected"
    /// is false, but the second check is true (old has risks, new count 2, teams chosen). The teams
    /// are cleared because their selector is now hidden, and the risk level is kept.
    /// </summary>
    private void OnSelectedTypesChanged(IEnumerable<ReportType> value)
    {
        var selectedTypeHashSet = value.ToHashSet();

        var teamsVettingRisksJustDeselected =
            !selectedTypeHashSet.Contains(ReportType.TeamVettingRisks) &&
            SelectedReportTypes.Contains(ReportType.TeamVettingRisks);

        var teamsHasSelectedTeams =
            SelectedReportTypes.Contains(ReportType.TeamVettingRisks) &&
            selectedTypeHashSet.Count > 1 && _selectedTeams.Any();

        // Teams are cleared either when risks are dropped or when risks stop being the only type,
        // since the team selector is hidden in both cases. Only dropping risks also resets the
        // risk level.
        if (teamsVettingRisksJustDeselected || teamsHasSelectedTeams)
        {
            _selectedTeams = new HashSet<SelectableTeam>();
        }

        if (teamsVettingRisksJustDeselected)
        {
            _riskReviewedLevel = ReviewedLevel.All;
        }

        var companyUnreviewedIncidentsJustDeselected =
            !selectedTypeHashSet.Contains(ReportType.Incidents) &&
            SelectedReportTypes.Contains(ReportType.Incidents);

        // Mirrors the team rule: adding a second type while Incidents was selected drops the
        // chosen company, because the company selector is now hidden.
        var companyHasSelectedCompany =
            SelectedReportTypes.Contains(ReportType.Incidents) &&
            selectedTypeHashSet.Count > 1 && _selectedCompany != null;

        if (companyUnreviewedIncidentsJustDeselected || companyHasSelectedCompany)
        {
            _selectedCompany = null;
        }

        if (companyUnreviewedIncidentsJustDeselected)
        {
            _incidentReviewedLevel = ReviewedLevel.All;
        }

        // An empty selection resets everything, including chosen properties and both review levels
        // to All. Trace: old {TeamVettingRisks}, new {} gives "just deselected" true, then this
        // full reset.
        var hasAnyReports = selectedTypeHashSet.Any();

        if (hasAnyReports)
        {
            return;
        }

        _selectedTeams = new HashSet<SelectableTeam>();
        _selectedProperties = new HashSet<PropertyTextDto>();
        _selectedCompany = null;
        _riskReviewedLevel = ReviewedLevel.All;
        _incidentReviewedLevel = ReviewedLevel.All;
    }

    /// <summary>
    /// Maps All, OnlyReviewed and OnlyUnreviewed to risk labels. Any other ReviewedLevel gets an
    /// empty string.
    /// </summary>
    private static string RiskStringFunc(ReviewedLevel type)
    {
        return type switch
        {
            ReviewedLevel.All => Resource.AllRisks,
            ReviewedLevel.OnlyReviewed => Resource.ReviewedRisks,
            ReviewedLevel.OnlyUnreviewed => Resource.UnreviewedRisks,
            _ => ""
        };
    }

    /// <summary>
    /// Maps All, OnlyReviewed and OnlyArchived to incident labels, so OnlyReviewed is shown as
    /// closed incidents. Any other level, such as OnlyUnreviewed, gets an empty string.
    /// </summary>
    private static string IncidentStringFunc(ReviewedLevel type)
    {
        return type switch
        {
            ReviewedLevel.All => Resource.AllIncidents,
            ReviewedLevel.OnlyReviewed => Resource.ClosedIncidentsOnly,
            ReviewedLevel.OnlyArchived => Resource.ArchivedIncidentsOnly,
            _ => ""
        };
    }
}
