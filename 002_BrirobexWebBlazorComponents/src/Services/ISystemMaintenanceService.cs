/*
 * Sysadmin maintenance operations. They cover privileged users, companies, properties, countries,
 * bulk uploads and preprocessing, analytics, scheduled jobs, user deletion, risks and incidents,
 * locations of interest, QR codes and data fixes. Results come back unwrapped except from
 * TransferProperties and GetPropertyIncidents, which use Response<T>.
 */
using Portable.Dtos;
using Portable.Dtos.BulkUpload;
using Portable.Dtos.Companies;
using Portable.Dtos.Enums;
using Portable.Dtos.Enums.SystemMaintenance;
using Portable.Dtos.FarmContent;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.SystemMaintenance.Jobs;
using Portable.Dtos.Users;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface ISystemMaintenanceService
    {
        Task<List<UserWithElevatedPrivilegesDto>> GetAllUsersWithElevatedPrivileges();
        /// <summary>
        /// There are two overloads. The one taking a long user id returns a bool; the one taking an
        /// email returns a UserWithElevatedPrivilegesDto.
        /// </summary>
        Task<bool> SetUserPrivilegeLevel(long userId, ElevatedPrivilege privilegeLevel);
        Task<UserWithElevatedPrivilegesDto> SetUserPrivilegeLevel(string brirobexUserEmail, ElevatedPrivilege privilegeLevel);
        /// <summary>
        /// Returns a details DTO rather than a bool, so callers can inspect it before calling
        /// DeleteCompany.
        /// </summary>
        Task<DeleteCompanyDetailsForSystemDto> CheckCompanyCanBeDeleted(long companyId);
        /// <summary>
        /// Every parameter is optional: skip defaults to 0, take and search to null, and the four
        /// limit and warn flags to false, sorted by CompaniesSortColumn.Id ascending. A bare
        /// GetCompanies() call uses all of these defaults.
        /// </summary>
        Task<PaginatedCompaniesDto> GetCompanies(int skip = 0, int? take = null, string? search = null, bool callerLimit = false, bool locatorLimit = false, bool smsLimit = false, bool smsWarn = false, CompaniesSortColumn sortColumn = CompaniesSortColumn.Id, bool descending = false);
        Task<bool> DeleteCompany(long companyId);
        Task<bool> UpdateCompany(long companyId, string companyCountryCode, string companyChargebeeId);
        Task<bool> UpdateCompanySeatsAndFeatures(long companyId, SystemCompanyFeaturesUpdateDto systemCompanyFeaturesUpdateDto);
        /// <summary>
        /// Property ids arrive as one CSV string rather than a list, so callers join the ids before
        /// calling.
        /// </summary>
        Task<bool> RecalculatePropertyCircles(string propertyIdCsv);
        Task<bool> SyncChargebeeSubscriptionToCompanies(CompaniesSubscriptionSyncDto dto);
        Task<string> GetKioskUrl(long propertyId);
        Task<string> GetCheckInLinkUrl(long propertyId);
        /// <summary>
        /// Lookups go both ways: a long user id yields a device id string, and a device id string
        /// yields the user id, also as a string.
        /// </summary>
        Task<string> GetDeviceIdByUserId(long userId);
        Task<string> GetUserIdByDeviceId(string deviceId);
        Task<List<PropertyAccessDto>> GetPropertyAccess(string searchText);
        Task<List<CountryDto>> GetAllCountriesInPrefixOrder();
        Task<bool> UpsertCountry(CountryDto countryDto);
        Task<bool> BulkUpload(BulkUploadDto uploadDto);
        Task<BulkUploadReportFilenamesDto> GetBulkUploadReportFilenames();
        Task<FileDto> DownloadBulkUploadReport(string fileName);
        Task<UserBulkUploadStatDto> BulkUploadUsers(UserBulkUploadDto uploadDto);
        Task<bool> Preprocess(PreprocessDto preprocessDto);
        Task<FileDto> DownloadPreprocessFile(string fileName);
        Task<List<string>> GetListOfZipNames();
        /// <summary>
        /// Takes one target company id, a contact email string and an enumerable of property ids.
        /// </summary>
        Task<Response<bool>> TransferProperties(long transferToCompanyId, string contactEmail, IEnumerable<long> propertyIds);
        /// <summary>
        /// Takes one retained company id and a collection of company ids to absorb.
        /// </summary>
        Task<MergeCompaniesResultDto> MergeCompanies(long retainedCompanyId, ICollection<long> toAbsorbCompanyIds);
        Task<AnalyticsStatsDto> GetAnalyticsStats();
        Task<FileDto> GetUserAnalyticsCsv();
        Task<FileDto> GetSystemAnalyticsCsv();
        Task<JobListDto> GetJobs();
        Task<bool> AddJob(JobDto dto);
        Task<bool> EditJobs(JobListUpdateDto dtos);
        /// <summary>
        /// Deletion lookups take text: a user id or email string for one user, or a CSV string for
        /// many. The delete calls themselves take long ids.
        /// </summary>
        Task<DeleteUserConfirmationDto> GetDeleteUserConfirmationDto(string userIdOrEmail);
        Task<bool> DeleteUser(long userId);
        Task<List<DeleteUserConfirmationDto>> GetBulkUserDeletionInfo(string csv);
        Task<bool> DeleteUsers(List<long> userIds);
        Task<Response<PropertyIncidentsDto>> GetPropertyIncidents(long propertyId);
        Task<bool> DeletePropertyRisks(long propertyId, PropertyRisksToDeleteDto dto);
        Task<bool> DeletePropertyIncidents(long propertyId, PropertyIncidentsToDeleteDto dto);
        Task<string> GetPropertyMapData();
        Task<bool> DeleteProperties(List<long> propertyIds);
        Task<string> GetEncryptedString(string rawText);
        Task<bool> CheckPropertyExist(long propertyId);
        Task<bool> UpdatePropertyMobileSignificant();
        /// <summary>
        /// Returns the generated code as raw bytes.
        /// </summary>
        Task<byte[]> GenerateQrCode(QrCodeDto dto);
        Task<long> CreateLocationOfInterest(LocationOfInterestDto dto);
        Task<bool> DeleteAllLocationsOfInterest(long propertyId);
        /// <summary>
        /// Either end of the id range may be passed as null.
        /// </summary>
        Task<bool> FormatPhoneNumbers(long? startId, long? endId);
        Task<LocationOfInterestSysAdminDto> GetLocationsOfInterest(long propertyId);
        Task<bool> UnlinkPropertyFromGroup(long propertyId);
    }
}
