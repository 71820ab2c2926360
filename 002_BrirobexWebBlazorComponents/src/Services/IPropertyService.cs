/*
 * Property operations for the web client: summaries, text and boundaries by id, search, creation,
 * time zone lookup, managed property lists, emergency plans, managing companies, check-in
 * reminders and general info. It also carries a GroupChanged event. Code outside the
 * implementation cannot raise an interface event directly, so callers signal it through
 * SendGroupChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IPropertyService
    {
        event EventHandler GroupChanged;

        void SendGroupChanged();

        Task<PropertySummaryDto> GetPropertySummaryById(long id);
        Task<PropertyTextDto> GetPropertyTextById(long id);
        /// <summary>
        /// includeTimeZone defaults to false, so a caller that needs time zone data must opt in.
        /// </summary>
        Task<List<PropertyTextDto>> GetPropertiesForSearchQuery(string query, int maxItems, bool includeTimeZone = false);
        Task<PropertyLocationDto> GetBoundary(long id);
        Task<Response<CreatePropertyResponseDto>> CreateProperty(CreatePropertyDto dto);
        /// <summary>
        /// Latitude and longitude are passed as doubles, in that order, and the time zone comes
        /// back as a string.
        /// </summary>
        Task<string> GetTimeZoneForLatLong(double lat, double lng);
        Task<List<PropertyCardDto>> GetManagedProperties();
        Task<List<PropertyNameDto>> GetManagedPropertiesNames(long onlyForCompanyId);
        Task<EmergencyPlanDto> GetPropertyEmergencyPlan(long propertyId);
        Task<bool> CreateOrUpdatePropertyEmergencyPlan(long propertyId, EmergencyPlanDto emergencyPlanDto);
        Task<List<CompanyNameDto>> GetManagingCompaniesForProperty(long propertyId);
        /// <summary>
        /// Returns a nullable long, so a completed share call may still produce no id.
        /// </summary>
        Task<long?> SharePropertyWithCompany(long propertyId, long companyId);
        /// <summary>
        /// Takes the property id and the company id as two longs; the property id comes first.
        /// </summary>
        Task<bool> RemoveManagingCompanyFromProperty(long property, long companyId);
        Task<List<PropertyTextDto>> GetPropertiesByContactCompanyMember(long companyId, long companyMembershipId);
        Task<SendCheckInReminderResultDto> SendCheckinReminder(long propertyId, long userId);
        Task<bool> AddPropertyGeneralInfo(long propertyId, PropertyGeneralInfoUpdateDto dto);
        Task<bool> UpdatePropertyGeneralInfo(long propertyId, PropertyGeneralInfoUpdateDto dto);
        Task<bool> DeletePropertyGeneralInfo(long propertyId, PropertyGeneralInfoUpdateDto dto);
    }
}
