/*
 * Holds monitored property full-location DTOs as one list and two dictionaries, one keyed by long
 * id and one by string industry id. The async Update refreshes them for one company.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Services.Caches
{
    public interface IMovementPropertyLocationCacheService
    {
        List<MonitoredPropertyFullLocationDto> PropertyLocationDtosList { get; }
        Dictionary<long, MonitoredPropertyFullLocationDto> PropertyLocationDtos { get; }
        Dictionary<string, MonitoredPropertyFullLocationDto> PropertyLocationDtosByIndustryId { get; }

        /// <summary>
        /// The nullable return means a caller must handle the case where no entry matches the given
        /// dto.
        /// </summary>
        MonitoredPropertyFullLocationDto? Get(MovementPropertyIdDto dto);

        Task Update(long companyId);
    }
}
