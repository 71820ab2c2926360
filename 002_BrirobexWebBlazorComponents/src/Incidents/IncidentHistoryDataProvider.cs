/*
 * Loads an incident's audit history page by page and turns each audit into display models by
 * comparing it with the next, older audit. Init must run first; it loads the first page and clears
 * _loading. After that, LoadMoreAudits appends later pages and raises StateHasChanged. Each fetch
 * asks for one row more than PageSize, and that surplus row both signals that more data exists and
 * serves as the older side of the page's last audit.
 */
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Incidents;

public class IncidentHistoryDataProvider
{
    private IIncidentService _incidentService = null!;
    private long? _incidentId;

    public List<IncidentAuditModel> Audits { get; set; } = [];

    /// <summary>
    /// Starts true so LoadMoreAudits ignores calls until Init has finished.
    /// </summary>
    private bool _loading = true;
    private bool _downloading;
    private bool _moreToLoad = true;
    private int _rowsLoaded;

    public event EventHandler? StateHasChanged;

    public async Task Init(IIncidentService incidentService, long incidentId)
    {
        _incidentService = incidentService;
        _incidentId = incidentId;

        _downloading = true;

        var audits = await _incidentService.GetIncidentAudits(incidentId, 0, 21);
        var newAudits = GetModelsFromDto(audits);

        _moreToLoad = audits.IncidentAudits.Count == 21;
        _rowsLoaded = Math.Min(audits.IncidentAudits.Count, PageSize);
        Audits = newAudits;

        _loading = false;
        _downloading = false; 
    }

    private const int PageSize = 20;

    public async Task LoadMoreAudits()
    {
        if (!_incidentId.HasValue || _loading || _downloading || !_moreToLoad)
            return;
        
        _downloading = true;

        // The extra row of the previous fetch was dropped, so _rowsLoaded is the offset of the
        // next unseen audit.
        var from = _rowsLoaded;
        var incidentDescriptionsDto = await _incidentService.GetIncidentAudits(_incidentId.Value, from, PageSize + 1);
        var newAudits = GetModelsFromDto(incidentDescriptionsDto);
        
        _moreToLoad = incidentDescriptionsDto.IncidentAudits.Count == PageSize + 1;
        // Example: a full response of 21 rows advances the offset by 20, while a short response of
        // 7 rows advances it by 7.
        _rowsLoaded += Math.Min(incidentDescriptionsDto.IncidentAudits.Count, PageSize);
        Audits.AddRange(newAudits);

        _downloading = false;
        StateHasChanged?.Invoke(this, EventArgs.Empty);
    }

    private static List<IncidentAuditModel> GetModelsFromDto(IncidentAuditListDto audits)
    {
        var models = new List<IncidentAuditModel>();

        for (var i = 0; i < audits.IncidentAudits.Count; i++)
        {
            var audit = audits.IncidentAudits[i];
            var isLast = i == audits.IncidentAudits.Count - 1;
            var isMax = audits.IncidentAudits.Count == PageSize + 1;

            // With a full 21-row response the last row is skipped here. It has already served as
            // olderAudit for row 20, and it is fetched again as the first row of the next page.
            if (isLast && isMax)
                break;

            // At the true end of the history, the oldest audit is compared with an empty DTO.
            var olderAudit = isLast ? new IncidentAuditDto() : audits.IncidentAudits[i + 1];

            models.AddRange(IncidentAuditModel.Create(audit, olderAudit));
        }

        return models;
    }
}
