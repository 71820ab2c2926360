/*
 * Kiosk page where a visitor reports a movement for one monitoring company: it loads that
 * company's questions, collects the answers, source property and notes, and submits them as a
 * reported movement. Initialize builds the question and answer state from the company list, and
 * RecordAndNavigate sends it. After a successful send, the page either hands off to the dialog
 * component for a company still to check or runs the check-in flow. Reset clears all per-company
 * state before reloading, so the same page instance can serve another company.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Portable.Dtos;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk;


[Layout(typeof(KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/movements/{MonitoringCompanyId:long}")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/movements/{MonitoringCompanyId:long}")]
public partial class MovementsPage
{
    private string _notes;
    /// <summary>
    /// Set only after a matching company is found; it stays false when the company ID is not in the
    /// returned list.
    /// </summary>
    private bool _hasLoaded;

    private KioskMovementDialog _kioskMovementDialog;

    [Parameter]
    public long PropertyId { get; set; }
    [Parameter]
    public long MonitoringCompanyId { get; set; }
    [Parameter]
    public string AuthCode { get; set; }

    /// <summary>
    /// True when every question tag has at least one selected option; also true when there are no
    /// questions, since All on an empty dictionary returns true.
    /// </summary>
    private bool AllQuestionsAnswered => SelectedOptions.All(o => o.Value.Count > 0);

    private bool HasSelectedSourceProperty => SourceProperty.Property != null || !string.IsNullOrWhiteSpace(SourceProperty.Text);

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IKioskContentService KioskContentService { get; set; }
    [Inject] private IKioskService KioskService { get; set; }

    private PropertyOrText SourceProperty { get; set; } = new ();
    /// <summary>
    /// Keyed by question tag, each list holding the chosen options; Initialize creates one key per
    /// question.
    /// </summary>
    public Dictionary<string, List<string>> SelectedOptions { get; set; } = new ();
    private List<GetFormTemplateQuestionDto> _questions = new ();
    private KioskMonitoringCompanyDto _monitoringCompany;

    private string _notesHint;
    private string _industryIdName;
    private bool _nextLoading = false;


    protected override async Task OnInitializedAsync()
    {
        await Initialize();
    }

    private async Task Initialize()
    {
        var monitoringCompanies = await KioskContentService.GetMonitoringCompanies(PropertyId.ToString(), AuthCode);
        _monitoringCompany = monitoringCompanies.FirstOrDefault(c => c.CompanyId == MonitoringCompanyId);

        if (_monitoringCompany == null)
        {
            return;
        }

        _questions = _monitoringCompany.Questions;

        foreach (var question in _monitoringCompany.Questions)
        {
            // Dictionary.Add throws on a duplicate key, so two questions sharing a tag, or
            // reloading without clearing the dictionary, would fail here.
            SelectedOptions.Add(question.Tag, new List<string>());
        }

        _notesHint = _monitoringCompany.OsiDetails.NotesHint;
        _industryIdName = _monitoringCompany.OsiDetails.IndustryId;

        _hasLoaded = true;
    }

    private async Task RecordAndNavigate()
    {
        try
        {
            _nextLoading = true;
            var tags = new Dictionary<string, string>();

            foreach (var option in SelectedOptions)
            {
                // Each answer list is stored as a JSON array string, e.g. options "A" and "B"
                // become ["A","B"].
                tags.Add(option.Key, JsonConvert.SerializeObject(option.Value));
            }

            var movement = new KioskReportedMovementDto()
            {
                MonitoringCompanyId = MonitoringCompanyId,
                SourcePropertyId = SourceProperty.Property?.Id,
                SourcePropertyIndustryId = SourceProperty.Text,
                DestinationPropertyId = PropertyId,
                Tags = tags,
                CreatedUtc = DateTime.UtcNow,
                Notes = _notes,
                KioskUserId = KioskService.CurrentUser.Id,
            };

            var response = await KioskService.ReportMovementFromKiosk(PropertyId, AuthCode, movement);

            // Any error code stops here; the finally block still clears the loading flag, and the
            // company is not added to the submitted list.
            if (response.ErrorCodes.Count > 0)
            {
                Snackbar.Add("Failed to record movement", Severity.Error);
                return;
            }
        }
        finally
        {
            _nextLoading = false;
        }

        KioskService.CurrentUser.MonitoringCompaniesSubmitted.Add(_monitoringCompany);

        // If the dialog component shows a dialog for a remaining company, it can call
        // ResetForCompany to reload this page for that company, so check-in is skipped.
        if (KioskService.CurrentUser.MonitoringCompaniesRemainingToCheck.Any())
        {
            var anyDialogsToShow = await _kioskMovementDialog!.HandleMonitoredJobDialogs(KioskService.CurrentUser.MonitoringCompaniesRemainingToCheck, ResetForCompany);
            if (anyDialogsToShow)
            {
                return;
            }
        }

        try
        {
            _nextLoading = true;
            var flowOptions = await KioskContentService.GetKioskFlowState(PropertyId.ToString(), AuthCode);
            // True when the property returns no risk DTOs.
            var missingJsonRisks = (await KioskContentService.GetAllRiskDtos(PropertyId, AuthCode)).Count == 0;
            await KioskService.CheckInAndNavigate(PropertyId, AuthCode, NavigationManager, flowOptions, missingJsonRisks);
        }
        finally
        {
            _nextLoading = false;
        }

    }

    private async Task ResetForCompany(KioskMonitoringCompanyDto company)
    {
        // Overwrites the route-bound ID in place so Initialize picks up the new company without
        // navigating.
        MonitoringCompanyId = company.CompanyId;
        await Reset();
    }

    private async Task Reset()
    {
        // State is cleared first because Initialize appends to SelectedOptions with Add.
        _hasLoaded = false;
        SourceProperty = new ();
        SelectedOptions = new Dictionary<string, List<string>>();
        _questions = new List<GetFormTemplateQuestionDto>();
        _notes = null;
        await Initialize();
    }
    private async Task<List<PropertyTextDto>> PropertySearchFunc(string searchText, int maxItems,
        bool includeTimeZone)
    {
        return await KioskService.GetPropertiesForSearchQuery(PropertyId, AuthCode, searchText, maxItems, includeTimeZone);
    }

    private void OnBackButtonClicked()
    {
        // forceLoad is false, so this stays a client-side navigation.
        NavigationManager.NavigateTo(PageUrls.Kiosk.KioskCheckIn(PropertyId, AuthCode, KioskService.IsCheckInLink), false);
    }
}
