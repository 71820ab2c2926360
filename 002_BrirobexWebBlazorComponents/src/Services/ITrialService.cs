/*
 * Reads and saves the trial configuration, and starts, updates, removes and reads the trial for
 * one company.
 */
using Portable.Dtos.Subscription.Trials;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface ITrialService
    {
        /// <summary>
        /// The configuration DTO is fully qualified from the SystemMaintenance namespace, which is
        /// not imported by this file.
        /// </summary>
        Task<Portable.Dtos.SystemMaintenance.TrialConfigurationDto> GetTrialConfiguration();
        Task<bool> SaveTrialConfiguration(Portable.Dtos.SystemMaintenance.TrialConfigurationDto dto);
        Task<bool> StartTrial(long companyId);
        Task<bool> UpdateTrialDetails(long companyId, TrialUpdateDto dto);
        Task<bool> RemoveTrial(long companyId);
        Task<TrialDetailsDto> GetTrialDetails(long companyId);
    }
}
