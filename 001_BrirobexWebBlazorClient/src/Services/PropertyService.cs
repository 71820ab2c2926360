/*
 * Client for the property API: summaries, search, boundaries, managed properties, creation, time
 * zones, emergency plans, company sharing, check-in reminders and general-info records. Most
 * methods call one ApiRoutes.Properties route through the HTTP service, pass the response to the
 * error service and return its content. Methods that need the current company read ActiveCompanyId
 * from the logged-in user. When it is missing, they return null or an empty list without a
 * request. GroupChanged carries no data and is raised only through SendGroupChanged.
 */
using Brirobex.WebBlazor.Components.Authentication;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;
using BriroBex.Portable.Common.Enums;
using GeoJSON.Net.Geometry;
using Portable.Dtos.OsiCompanies;
using Portable.Dtos.FarmContent;

namespace Brirobex.WebBlazor.Client.Services
{
    public class PropertyService : IPropertyService
    {
        private IHttpService _httpService;
        private IErrorService _errorService;
        private IUserService _userService;

        public PropertyService(IHttpService httpService, IErrorService errorService, IUserService userService)
        {
            _httpService = httpService;
            _errorService = errorService;
            _userService = userService;
        }

        /// <summary>
        /// Raised only when a caller invokes SendGroupChanged; nothing else in this service raises
        /// it.
        /// </summary>
        public event EventHandler GroupChanged;
        public void SendGroupChanged()
        {
            // ?. skips the call when nobody is subscribed, and the payload is always
            // EventArgs.Empty.
            GroupChanged?.Invoke(this, EventArgs.Empty);
        }

        #region PropertySummaries

        public async Task<PropertySummaryDto> GetPropertySummaryById(long id)
        {
            // Returns null when the user has no active company, as GetManagedProperties returns an
            // empty list then.
            var userDto = await _userService.GetLoggedInUserAsync(false);
            if (userDto.ActiveCompanyId == null)
                return null;
            long companyId = userDto.ActiveCompanyId.Value;

            var apiResult = await _httpService.Get<PropertySummaryDto>(ApiRoutes.Properties.GetPropertySummary(companyId, id), true);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        public async Task<PropertyTextDto> GetPropertyTextById(long id)
        {
            var apiResult = await _httpService.Get<PropertyTextDto>(ApiRoutes.Properties.GetPropertyTextSummary(id), true);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        /// <summary>
        /// Blank or whitespace-only text returns an empty list without an API call. Otherwise
        /// maxItems and includeTimeZone go into the route unchanged.
        /// </summary>
        public async Task<List<PropertyTextDto>> GetPropertiesForSearchQuery(string searchText, int maxItems, bool includeTimeZone = false)
        {
            if (String.IsNullOrWhiteSpace(searchText))
                return new List<PropertyTextDto>();
            var searchUrl = ApiRoutes.Properties.SearchProperties(searchText, maxItems, includeTimeZone);
            var apiResult = await _httpService.Get<List<PropertyTextDto>>(searchUrl, true);
            return apiResult.Content;
        }

        public async Task<PropertyLocationDto> GetBoundary(long id)
        {
            // An id of 0 returns null without a request.
            if(id == 0)
            {
                return null;
            }

            var response = await _httpService.Get<PropertyLocationDto>(ApiRoutes.Properties.GetPropertyBoundary(id), true);
            return response.Content;
        }

        public async Task<List<PropertyCardDto>> GetManagedProperties()
        {
            var userDto = await _userService.GetLoggedInUserAsync(false);
            long? companyId = userDto.ActiveCompanyId;

            // No active company gives an empty list rather than null, and no request is made.
            if (companyId == null)
                return new List<PropertyCardDto>();

            var apiResult = await _httpService.Get<List<PropertyCardDto>>(ApiRoutes.Properties.GetManagedProperties(companyId.Value), true);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        /// <summary>
        /// The company id comes from the caller here, not from the logged-in user.
        /// </summary>
        public async Task<List<PropertyNameDto>> GetManagedPropertiesNames(long onlyForCompanyId)
        {
            var apiResult = await _httpService.Get<List<PropertyNameDto>>(ApiRoutes.Properties.GetManagedPropertyNames(onlyForCompanyId), true);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        /// <summary>
        /// The whole Response is returned, so the caller reads content and error codes itself; this
        /// method does no error handling.
        /// </summary>
        public async Task<Response<CreatePropertyResponseDto>> CreateProperty(CreatePropertyDto dto)
        {
            return await _httpService.Post<CreatePropertyResponseDto>(ApiRoutes.Properties.CreateProperty(), dto);
        }

        /// <summary>
        /// The coordinates are placed into the route, and the time zone string is returned as the
        /// API sent it.
        /// </summary>
        public async Task<string> GetTimeZoneForLatLong(double lat, double lng)
        {
            var url = ApiRoutes.Properties.GetPropertyTimeZone(lat, lng);
            var apiResult = await _httpService.Get<string>(url, true);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        public async Task<EmergencyPlanDto> GetPropertyEmergencyPlan(long propertyId)
        {
            var response = await _httpService.Get<EmergencyPlanDto>(ApiRoutes.Properties.GetEmergencyPlan(propertyId), true);
            _errorService.HandleAnyErrors(response);
            return response.Content;
        }

        public async Task<bool> CreateOrUpdatePropertyEmergencyPlan(long propertyId, EmergencyPlanDto emergencyPlanDto)
        {
            var response = await _httpService.Post<bool>(ApiRoutes.Properties.UpdateEmergencyPlan(propertyId), emergencyPlanDto);
            _errorService.HandleAnyErrors(response);
            return response.Content;
        }

        public async Task<List<CompanyNameDto>> GetManagingCompaniesForProperty(long propertyId)
        {
            var response = await _httpService.Get<List<CompanyNameDto>>(ApiRoutes.Properties.GetManagingCompanies(propertyId), true);
            _errorService.HandleAnyErrors(response);
            return response.Content ?? new List<CompanyNameDto>();
        }

        /// <summary>
        /// Posts with a null body because both ids travel in the route. Returns null when the
        /// response carries any error code, otherwise the content.
        /// </summary>
        public async Task<long?> SharePropertyWithCompany(long propertyId, long companyId)
        {
            var response = await _httpService.Post<long>(ApiRoutes.Properties.SharePropertyWithCompany(propertyId, companyId), null);
            _errorService.HandleAnyErrors(response);

            if(response.ErrorCodes.Any())
                return null;

            return response.Content;
        }

        /// <summary>
        /// Returns the Delete task directly without awaiting it. The non-generic Delete supplies
        /// the bool, and the error service is not involved.
        /// </summary>
        public Task<bool> RemoveManagingCompanyFromProperty(long propertyId, long companyId)
        {
            return _httpService.Delete(ApiRoutes.Properties.RemoveManagingCompany(propertyId, companyId));
        }

        public async Task<List<PropertyTextDto>> GetPropertiesByContactCompanyMember(long companyId, long companyMembershipId)
        {
            var response = await _httpService.Get<List<PropertyTextDto>>(ApiRoutes.Properties.GetPropertiesForContactCompanyMember(companyId, companyMembershipId), true);
            _errorService.HandleAnyErrors(response);
            return response.Content ?? new List<PropertyTextDto>();
        }

        /// <summary>
        /// Uses a Get request on the reminder route. Any error code yields null instead of the
        /// content.
        /// </summary>
        public async Task<SendCheckInReminderResultDto> SendCheckinReminder(long propertyId, long userId)
        {
            var invitationResult = await _httpService.Get<SendCheckInReminderResultDto>(ApiRoutes.Properties.SendCheckInReminder(propertyId, userId), true);
            _errorService.HandleAnyErrors(invitationResult);

            if (invitationResult.ErrorCodes.Any())
                return null;

            return invitationResult.Content;
        }

        /// <summary>
        /// Uses the same route and body as UpdatePropertyGeneralInfo; this method posts, while the
        /// update puts.
        /// </summary>
        public async Task<bool> AddPropertyGeneralInfo(long propertyId, PropertyGeneralInfoUpdateDto dto)
        {
            var apiResult = await _httpService.Post<bool>(ApiRoutes.Properties.PropertyGeneralInfo(propertyId), dto);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }


        public async Task<bool> UpdatePropertyGeneralInfo(long propertyId, PropertyGeneralInfoUpdateDto dto)
        {
            var apiResult = await _httpService.Put<bool>(ApiRoutes.Properties.PropertyGeneralInfo(propertyId), dto);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        /// <summary>
        /// Sends one Delete per ToDelete entry that has an Id, skips entries without one, and
        /// awaits each call in turn. Error codes from all calls are collected, de-duplicated with
        /// Distinct and raised together once. The method returns true in every case, so failures
        /// show only through the error service.
        /// </summary>
        public async Task<bool> DeletePropertyGeneralInfo(long propertyId, PropertyGeneralInfoUpdateDto dto)
        {
            var errors = new List<ErrorCode>();

            foreach (var toDeletePermissionDto in dto.ToDelete)
            {
                if (toDeletePermissionDto.Id.HasValue)
                {
                    var apiResult = await _httpService.Delete<bool>(ApiRoutes.Properties.DeletePropertyGeneralInfo(propertyId, toDeletePermissionDto.Id.Value));
                    errors.AddRange(apiResult.ErrorCodes);
                }
            }

            // RaiseError is called even when the collected list is empty.
            _errorService.RaiseError(errors.Distinct().ToList());
            return true;
        }

        #endregion
    }
}
