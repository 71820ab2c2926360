/*
 * Reads and saves selected jobs for a property or a company, and copies a property's jobs to other
 * properties listed as available.
 */
using Portable.Dtos;
using Portable.Dtos.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IJobService
{
    Task<SelectedJobsDto> GetJobsForProperty(long propertyId);
    Task<bool> SaveJobsForProperty(long propertyId, IEnumerable<long> selectedJobIds);
    Task<SelectedJobsDto> GetJobsForCompany(long companyId);
    Task<bool> SaveJobsForCompany(long companyId, IEnumerable<long> selectedJobIds);

    Task<List<PropertyTextDto>> GetAvailablePropertiesToCopyJobsTo(long propertyId);
    Task<bool> DuplicateJobsToOtherProperties(long propertyId, IEnumerable<long> selectedPropertyIds);
}
