/*
 * Combines in-memory state with async server calls that convert, count, list, reject, delete and
 * update suggestions. The state is the property currently being linked, the next linking position,
 * and the suggested, linked and admin property lists. Every state member is settable by callers.
 * Clear and SuggestedPropertiesChanged let callers reset that state and react to changes.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    /// <summary>
    /// This manages suggested properties for the current logged in user
    /// </summary>
    public interface ISuggestedPropertyService
    {
        event EventHandler SuggestedPropertiesChanged;

        /// <summary>
        /// Nullable, so there may be no property currently being linked.
        /// </summary>
        SuggestedPropertyModel? CurrentLinkingProperty { get; set; }

        int NextLinkingPropertyPosition { get; set; }

        List<SuggestedPropertyModel> SuggestedPropertyModels { get; set; }
        List<SuggestedPropertyModel> LinkedPropertyModels { get; set; }

        List<PropertyIndustryIdDto> AdminProperties { get; set; }
        
        Task<bool> Convert(ConvertSuggestionToMonitorDto dto);

        /// <summary>
        /// This gets the suggested property count for a user.
        /// </summary>
        /// <returns>total property count</returns>
        Task<int> GetSuggestedPropertiesCount();

        Task<List<SuggestedPropertyDto>> GetSuggestedProperties();

        Task<bool> RejectSuggestedProperties(SuggestedPropertyRejectionListDto dto);

        Task<bool> DeletedSuggestedProperty(DeleteSuggestedPropertyDto dto);

        Task<bool> UpdateSuggestedProperty(SuggestedPropertyDto dto);

        Task<string> GetFirstSuggestedPropertyMonitoringCompanyNameForUser();

        /// <summary>
        /// Clear takes no arguments and returns void, so any reset it performs completes
        /// synchronously.
        /// </summary>
        void Clear();
    }
}
