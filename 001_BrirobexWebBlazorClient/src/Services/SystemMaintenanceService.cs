/*
 * Client-side wrapper for system-administration endpoints. It covers users, privileges, companies,
 * countries, devices, bulk uploads, analytics, jobs, property risks and incidents, and locations
 * of interest. Each method builds a URL, sends one request through the HTTP service and returns
 * the body. Most methods pass the response to the error service first, but a few do not, and
 * TransferProperties and GetPropertyIncidents return the whole response. The only state is the
 * injected services. The settings flag gates the bulk user-deletion calls before any request is
 * sent.
 */
using Microsoft.AspNetCore.WebUtilities;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.BulkUpload;
using Portable.Dtos.Companies;
using Portable.Dtos.Enums;
using Portable.Dtos.Enums.SystemMaintenance;
using Portable.Dtos.FarmContent;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.SystemMaintenance.Jobs;
using Portable.Dtos.Users;
using System.Web;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Services;

internal class SystemMaintenanceService : ISystemMaintenanceService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    private readonly ISettings _settings;
    /// <summary>
    /// The users and companies constants build on "SystemMaintenance", while most other methods
    /// write a "system-maintenance/..." path inline; both prefixes are sent exactly as written.
    /// </summary>
    private const string BaseUrl = "SystemMaintenance";
    private const string UsersUrl = $"{BaseUrl}/Users";
    private const string CompaniesUrl = $"{BaseUrl}/companies";

    public SystemMaintenanceService(IHttpService httpService, IErrorService errorService, ISettings settings)
    {
        _httpService = httpService;
        _errorService = errorService;
        _settings = settings;
    }

    /// <summary>
    /// No error handling here; the body is returned as is.
    /// </summary>
    public async Task<List<UserWithElevatedPrivilegesDto>> GetAllUsersWithElevatedPrivileges()
    {
        var response = await _httpService.Get<List<UserWithElevatedPrivilegesDto>>(UsersUrl);
        return response.Content;
    }

    /// <summary>
    /// Reports success as true whenever the shared core call returns a non-null user.
    /// </summary>
    public async Task<bool> SetUserPrivilegeLevel(long userId, ElevatedPrivilege privilegeLevel)
    {
        var result = await SetUserPrivilegeLevelCore(userId, privilegeLevel);
        return result != null;
    }

    public async Task<UserWithElevatedPrivilegesDto?> SetUserPrivilegeLevel(string brirobexUserEmail, ElevatedPrivilege privilegeLevel)
    {
        var userIdResponse = await _httpService.Get<long>($"{UsersUrl}/Id?email={HttpUtility.UrlEncode(brirobexUserEmail)}");
        // Stops when the lookup reports errors and returns null, so no privilege request is sent
        // with the default id of 0.
        if (userIdResponse.ErrorCodes.Any())
        {
            _errorService.HandleAnyErrors(userIdResponse);
            return null;
        }

        return await SetUserPrivilegeLevelCore(userIdResponse.Content, privilegeLevel);
    }
    /// <summary>
    /// Returns the body without passing the response to the error service.
    /// </summary>
    public async Task<DeleteCompanyDetailsForSystemDto> CheckCompanyCanBeDeleted(long companyId)
    {
        var response = await _httpService.Get<DeleteCompanyDetailsForSystemDto>($"{CompaniesUrl}/{companyId}/DeletableStatus");
        return response.Content;
    }
    public async Task<bool> DeleteCompany(long companyId)
    {
        // The non-generic Delete already yields a bool, which is returned directly with no error
        // handling in this method.
        return await _httpService.Delete($"{CompaniesUrl}/{companyId}");
    }
    public async Task<bool> UpdateCompany(long companyId, string companyCountryCode, string companyChargebeeId)
    {
        // Only the Chargebee id and country code are sent; the company id goes in the path.
        var updateDto = new SystemCompanyUpdateDto { ChargebeeId = companyChargebeeId, CountryCode = companyCountryCode };
        var response = await _httpService.Post<bool>($"{CompaniesUrl}/{companyId}", updateDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<bool> UpdateCompanySeatsAndFeatures(long companyId, SystemCompanyFeaturesUpdateDto systemCompanyFeaturesUpdateDto)
    {
        // Posts to the inline "system-maintenance/companies" path instead of CompaniesUrl.
        var response = await _httpService.Post<bool>($"system-maintenance/companies/{companyId}/seats", systemCompanyFeaturesUpdateDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    /// <summary>
    /// All filters have defaults, so a bare call asks for the first page sorted by Id ascending.
    /// </summary>
    public async Task<PaginatedCompaniesDto> GetCompanies(int skip = 0, int? take = null, string? search = null,
        bool callerLimit = false, bool locatorLimit = false, bool smsLimit = false, bool smsWarn = false,
        CompaniesSortColumn sortColumn = CompaniesSortColumn.Id, bool descending = false)
    {
        var queryParams = new Dictionary<string, string>
        {
            { "skip", skip.ToString() },
            { "take", take.ToString() },
            { "callerLimit", callerLimit.ToString() },
            { "locatorLimit", locatorLimit.ToString() },
            { "smsLimit", smsLimit.ToString() },
            { "smsWarn", smsWarn.ToString() },
            { "sortColumn", sortColumn.ToString() },
            { "descending", descending.ToString() }
        };
        // Search is added only when it is not blank, and it is trimmed first.
        if (!string.IsNullOrWhiteSpace(search))
        {
            queryParams.Add("search", search.Trim());
        }
        // AddQueryString encodes each pair and appends them in order. Example: skip 20, take null,
        // search " acme " gives
        // "system-maintenance/companies?skip=20&take=&callerLimit=False&locatorLimit=False&smsLimit=False&smsWarn=False&sortColumn=Id&descending=False&search=acme".
        var url = QueryHelpers.AddQueryString("system-maintenance/companies", queryParams);
        var response = await _httpService.Get<PaginatedCompaniesDto>(url, true);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// Shared by both SetUserPrivilegeLevel overloads; the enum value is posted as the request
    /// body.
    /// </summary>
    private async Task<UserWithElevatedPrivilegesDto?> SetUserPrivilegeLevelCore(long userId, ElevatedPrivilege privilegeLevel)
    {
        var response = await _httpService.Post<UserWithElevatedPrivilegesDto>($"{UsersUrl}/{userId}/Privileges", privilegeLevel);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<bool> RecalculatePropertyCircles(string propertyIdCsv)
    {
        // The comma-separated property ids are posted as one raw string body.
        var response = await _httpService.Post<bool>($"system-maintenance/recalculate-property-circles", propertyIdCsv);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> SyncChargebeeSubscriptionToCompanies(CompaniesSubscriptionSyncDto dto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/sync-chargebee-subs-to-companies", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<List<CountryDto>> GetAllCountriesInPrefixOrder()
    {
        var response = await _httpService.Get<List<CountryDto>>($"system-maintenance/countries");
        _errorService.HandleAnyErrors(response);
        // A null body becomes an empty list, so callers can enumerate without a null check.
        return response.Content?.ToList() ?? new List<CountryDto>();
    }

    public async Task<bool> UpsertCountry(CountryDto countryDto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/countries", countryDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string?> GetKioskUrl(long propertyId)
    {
        var response = await _httpService.Get<string?>($"system-maintenance/kiosk-url/{propertyId}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string?> GetCheckInLinkUrl(long propertyId)
    {
        var response = await _httpService.Get<string?>($"system-maintenance/check-in-link-url/{propertyId}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string?> GetDeviceIdByUserId(long userId)
    {
        var response = await _httpService.Get<string?>($"system-maintenance/devices/users/{userId}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string?> GetUserIdByDeviceId(string deviceId)
    {
        // The device id goes in the request body rather than the path, and the returned string is
        // passed back as is.
        var response = await _httpService.Post<string?>($"system-maintenance/devices", deviceId);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<List<PropertyAccessDto>> GetPropertyAccess(string searchText)
    {
        // The search text is posted as the body; a null result becomes an empty list.
        var response = await _httpService.Post<IEnumerable<PropertyAccessDto>>("system-maintenance/property-access", searchText);
        _errorService.HandleAnyErrors(response);
        return response.Content?.ToList() ?? new List<PropertyAccessDto>();
    }

    public async Task<bool> BulkUpload(BulkUploadDto uploadDto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/bulk-upload", uploadDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<BulkUploadReportFilenamesDto?> GetBulkUploadReportFilenames()
    {
        var response = await _httpService.Get<BulkUploadReportFilenamesDto?>($"system-maintenance/bulk-upload/reports");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<FileDto?> DownloadBulkUploadReport(string fileName)
    {
        var response = await _httpService.Get<FileDto?>($"system-maintenance/bulk-upload/reports/{fileName}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<UserBulkUploadStatDto> BulkUploadUsers(UserBulkUploadDto uploadDto)
    {
        var response = await _httpService.Post<UserBulkUploadStatDto>($"system-maintenance/bulk-upload-users", uploadDto);
        // Unlike the other bulk upload calls, this one skips the error service and returns the
        // body directly.
        return response.Content;
    }

    public async Task<bool> Preprocess(PreprocessDto preprocessDto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/preprocess", preprocessDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<FileDto?> DownloadPreprocessFile(string fileName)
    {
        var response = await _httpService.Post<FileDto?>($"system-maintenance/preprocess/download", fileName);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<List<string>?> GetListOfZipNames()
    {
        var response = await _httpService.Get<List<string>?>($"system-maintenance/preprocess/zipnames");
        _errorService.HandleAnyErrors(response);
        // The return type allows null, but the fallback means this method returns an empty list
        // instead.
        return response.Content ?? new List<string>();
    }

    /// <summary>
    /// Returns the whole Response so the caller can inspect ErrorCodes itself; the error service is
    /// not called here.
    /// </summary>
    public async Task<Portable.Dtos.Response<bool>> TransferProperties(long transferToCompanyId, string contactEmail, IEnumerable<long> propertyIds)
    {
        var contract = new TransferPropertiesDto { ContactEmail = contactEmail, PropertyIds = propertyIds };
        return await _httpService.Post<bool>($"system-maintenance/companies/{transferToCompanyId}/properties", contract);
    }

    public async Task<MergeCompaniesResultDto?> MergeCompanies(long retainedCompanyId, ICollection<long> toAbsorbCompanyIds)
    {
        // The ids of the companies to absorb are the body; the retained company id goes in the
        // path.
        var response = await _httpService.Post<MergeCompaniesResultDto?>($"system-maintenance/companies/{retainedCompanyId}/absorbed-companies", toAbsorbCompanyIds);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<AnalyticsStatsDto> GetAnalyticsStats()
    {
        var response = await _httpService.Get<AnalyticsStatsDto>($"system-maintenance/analytics");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<FileDto?> GetUserAnalyticsCsv()
    {
        var response = await _httpService.Get<FileDto?>($"system-maintenance/analytics/users/csv");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<FileDto?> GetSystemAnalyticsCsv()
    {
        var response = await _httpService.Get<FileDto?>($"system-maintenance/analytics/system/csv");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<JobListDto> GetJobs()
    {
        var response = await _httpService.Get<JobListDto>($"system-maintenance/jobs");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> AddJob(JobDto dto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/jobs", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> EditJobs(JobListUpdateDto dtos)
    {
        var response = await _httpService.Put<bool>($"system-maintenance/jobs", dtos);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<DeleteUserConfirmationDto?> GetDeleteUserConfirmationDto(string userIdOrEmail)
    {
        // One string holding either a user id or an email is posted as the body.
        var response = await _httpService.Post<DeleteUserConfirmationDto?>($"system-maintenance/users", userIdOrEmail);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> DeleteUser(long userId)
    {
        return await _httpService.Delete($"system-maintenance/users/{userId}");
    }

    public async Task<List<DeleteUserConfirmationDto>?> GetBulkUserDeletionInfo(string csv)
    {
        // When bulk deletion is switched off in settings, this returns null without sending any
        // request.
        if (!_settings.IsSysAdminBulkUserDeleteEnabled)
        {
            return null;
        }

        var response = await _httpService.Post<List<DeleteUserConfirmationDto>?>($"system-maintenance/users/delete-info", csv);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<bool> DeleteUsers(List<long> userIds)
    {
        // Returns false when the setting is off, again without contacting the server.
        if (!_settings.IsSysAdminBulkUserDeleteEnabled)
        {
            return false;
        }

        var response = await _httpService.Post<bool>($"system-maintenance/users/delete", userIds);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// Returns the response itself after error handling, so callers see both Content and
    /// ErrorCodes.
    /// </summary>
    public async Task<Response<PropertyIncidentsDto>?> GetPropertyIncidents(long propertyId)
    {
        var response = await _httpService.Get<PropertyIncidentsDto>($"system-maintenance/properties/{propertyId}/incidents");
        _errorService.HandleAnyErrors(response);
        return response;
    }

    public async Task<bool> DeletePropertyRisks(long propertyId, PropertyRisksToDeleteDto dto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/properties/{propertyId}/risks/delete", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> DeletePropertyIncidents(long propertyId, PropertyIncidentsToDeleteDto dto)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/properties/{propertyId}/incidents/delete", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string?> GetPropertyMapData()
    {
        var response = await _httpService.Get<string?>($"system-maintenance/property-map");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> DeleteProperties(List<long> propertyIds)
    {
        var response = await _httpService.Post<bool>($"system-maintenance/delete-properties", propertyIds);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string?> GetEncryptedString(string rawText)
    {
        var response = await _httpService.Post<string?>($"system-maintenance/encrypt", rawText);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> CheckPropertyExist(long propertyId)
    {
        var response = await _httpService.Get<bool>($"system-maintenance/check-property-exist/{propertyId}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> UpdatePropertyMobileSignificant()
    {
        // A GET request triggers this update, and its bool body is returned.
        var response = await _httpService.Get<bool>($"system-maintenance/update-properties-mobile-significant");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<byte[]?> GenerateQrCode(QrCodeDto dto)
    {
        // The QR image arrives as a byte array in the response body.
        var response = await _httpService.Post<byte[]?>($"system-maintenance/generate-qr-code", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<long> CreateLocationOfInterest(LocationOfInterestDto dto)
    {
        // Returns the id the server assigns to the new location of interest.
        var response = await _httpService.Post<long>($"system-maintenance/location-of-interests", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> DeleteAllLocationsOfInterest(long propertyId)
    {
        return await _httpService.Delete($"system-maintenance/properties/{propertyId}/location-of-interests");
    }

    public async Task<bool> FormatPhoneNumbers(long? startId, long? endId)
    {
        // Null ids become empty path segments, e.g. startId 100 and endId null give
        // "system-maintenance/format-phone-numbers/100/". No body is sent and the error service is
        // not called.
        var response = await _httpService.Post<bool>($"system-maintenance/format-phone-numbers/{startId}/{endId}", null);
        return response.Content;
    }

    public async Task<LocationOfInterestSysAdminDto> GetLocationsOfInterest(long propertyId)
    {
        var response = await _httpService.Get<LocationOfInterestSysAdminDto>($"system-maintenance/properties/{propertyId}/locations-of-interest");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<bool> UnlinkPropertyFromGroup(long propertyId)
    {
        // Uses the generic Delete so the response can go through the error service, unlike the
        // plain Delete calls above.
        var response = await _httpService.Delete<bool>($"system-maintenance/properties/{propertyId}/group");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
}
