/*
 * Incident calls for a property or a company. They cover active and archived lists, single
 * incidents and paged audits, creating and updating, status and manager changes, manager
 * candidates, file links and archiving.
 */
using BriroBex.Portable.Common.Enums.Incidents;
using Portable.Dtos;
using Portable.Dtos.Incidents;
using Portable.Dtos.User;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IIncidentService
{
    Task<List<IncidentListDto>> GetPropertyIncidentList(long propertyId);
    Task<List<IncidentListDto>> GetPropertyIncidentsArchive(long propertyId);
    Task<List<IncidentListDto>> GetCompanyIncidentList(long companyId);
    Task<List<IncidentListDto>> GetCompanyIncidentsArchive(long companyId);
    
    Task<IncidentDto> GetIncident(long incidentId);
    /// <summary>
    /// skip and take page the audit list.
    /// </summary>
    Task<IncidentAuditListDto> GetIncidentAudits(long incidentId, int skip, int take);

    Task<IncidentDto> CreateIncident(CreateIncidentDto dto);
    Task<IncidentDto> UpdateIncident(long incidentId, UpdateIncidentDto dto);
    Task<bool> UpdateIncidentStatus(long incidentId, IncidentStatus status);
    /// <summary>
    /// userId is nullable, so the manager can be set to none.
    /// </summary>
    Task<bool> SetManager(long incidentId, long? userId);
    Task<List<IncidentManagerDto>> GetManagerCandidatesForExistingIncident(long incidentId, long? propertyId = null);
    Task<List<IncidentManagerDto>> GetManagerCandidatesForNewIncident(long? propertyId);
    /// <summary>
    /// Synchronous: returns a URL string for a file path without a Task.
    /// </summary>
    string GetIncidentFileUrl(long incidentId, string filePath);

    Task<bool> Archive(long incidentId);
    Task<bool> Unarchive(long incidentId);
}
