/*
 * Caches one property's kiosk content on the client and serves every getter from that single
 * snapshot, fetching all of its parts from the Kiosk HTTP endpoints at the same time. Getters call
 * PopulateCacheIfNeeded, which reloads the whole snapshot when nothing is cached or when the
 * property id or auth code differs. CheckVersionAndContent asks a versions endpoint whether the
 * kiosk is still allowed, whether the server runs different code, or whether the content timestamp
 * moved. Depending on the answer it navigates to 403, forces a full page reload, or refreshes the
 * cache and raises ContentChanged. One semaphore keeps loads and checks from overlapping, and
 * error codes from every endpoint are merged and passed to the error service after each load.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Images;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Users;
using static Brirobex.WebBlazor.Components.Constants.PageUrls.Kiosk;

namespace Brirobex.WebBlazor.Client.Services.Kiosk;

public class KioskContentService : IKioskContentService
{
    /// <summary>
    /// A successful version check suppresses further server checks for this many minutes.
    /// </summary>
    private const int MinMinutesBetweenVersionChecks = 5;
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    /// <summary>
    /// Replaced as a whole object by LoadAndStoreKioskState and never changed field by field, so a
    /// reader sees either the old snapshot or the new one. It is compared against null before the
    /// first load.
    /// </summary>
    private KioskContent _cachedContent = null!;
    /// <summary>
    /// Read once from this assembly's name on the first version check that is not throttled, then
    /// compared with the server's ServerAssemblyVersion.
    /// </summary>
    private Version _codeAssemblyVersion = null!;
    /// <summary>
    /// Set only after a check that got version content and no forbidden error, so failed checks are
    /// retried on the next call.
    /// </summary>
    private DateTime? _lastVersionCheckUtc;
    /// <summary>
    /// Shared by PopulateCacheIfNeeded and CheckVersionAndContent. SemaphoreSlim is not reentrant,
    /// so code that holds it must not call the other method, or it would wait on itself.
    /// </summary>
    private readonly SemaphoreSlim _firstPopulateSemaphore = new(1);
    /// <summary>
    /// Raised only after a refresh triggered by a version check, not after loads started by the
    /// getters.
    /// </summary>
    public event EventHandler ContentChanged;

    public KioskContentService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// Starts all sixteen requests before awaiting any of them, so they run at the same time and
    /// the total wait is close to the slowest single request.
    /// </summary>
    private async Task LoadAndStoreKioskState(long propertyId, string authCode)
    {
        var propertyVersionsEndpointTask = GetKioskVersions($"{propertyId}", authCode);
        var nameEndpointTask = _httpService.Get<string>($"Kiosk/{propertyId}/{authCode}/PropertyName", true);
        var logoEndpointTask = _httpService.Get<ImageDto>($"Kiosk/{propertyId}/{authCode}/Logo", true);
        var companyNameEndpointTask = _httpService.Get<string>($"Kiosk/{propertyId}/{authCode}/CompanyName", true);
        var flagsTask = _httpService.Get<KioskStateFlowDto>($"Kiosk/{propertyId}/{authCode}/KioskStates", true);
        var qrCodeTask = _httpService.Get<string>($"Kiosk/{propertyId}/{authCode}/CheckInQrCode", true);
        var showQrCodeTask = _httpService.Get<bool>($"Kiosk/{propertyId}/{authCode}/ShowQrCode", true);
        var checkInQuestionsTask = _httpService.Get<List<CheckInQuestionDto>>($"Kiosk/{propertyId}/{authCode}/CheckInQuestions", true);
        var riskDtoTask = _httpService.Get<List<RiskDto>>($"Kiosk/{propertyId}/{authCode}/Risks", true);
        var propertyRulesTask = _httpService.Get<PropertyRulesDto>($"Kiosk/{propertyId}/{authCode}/PropertyRules", true);
        var boundaryTask = _httpService.Get<PropertyLocationDto>($"Kiosk/{propertyId}/{authCode}/Boundary", true);
        var contactTask = _httpService.Get<ContactDto>($"Kiosk/{propertyId}/{authCode}/PropertyContact", true);
        var propertyJobsTask = _httpService.Get<List<JobDto>>($"Kiosk/{propertyId}/{authCode}/Jobs", true);
        var monitoringCompaniesTask = _httpService.Get<List<KioskMonitoringCompanyDto>>($"Kiosk/{propertyId}/{authCode}/MonitoringCompanies", true);
        var propertyHostTask = _httpService.Get<List<KeyValuePair<long, string>>>($"kiosk/{propertyId}/{authCode}/GetPropertyHosts", true);
        var locationsTask = _httpService.Get<List<LocationOfInterestDto>>($"Kiosk/{propertyId}/{authCode}/LocationsOfInterest", true);

        var propertyVersions = await propertyVersionsEndpointTask;
        var name = await nameEndpointTask;
        var logo = await logoEndpointTask;
        var companyName = await companyNameEndpointTask;
        var flags = await flagsTask;
        var qrCode = await qrCodeTask;
        var showQrCode = await showQrCodeTask;
        var checkInQuestions = await checkInQuestionsTask;
        var riskDtos = await riskDtoTask;
        var rules = await propertyRulesTask;
        var boundary = await boundaryTask;
        var contact = await contactTask;
        var propertyJobs = await propertyJobsTask;
        var monitoringCompanies = await monitoringCompaniesTask;
        var propertyHostsResponse = await propertyHostTask;
        var locations = await locationsTask;

        // The snapshot is stored even when some requests failed, and those parts take whatever
        // Content the failed response carries. RiskDtos and LocationsOfInterest fall back to empty
        // lists, so GetUnreadRiskDtos can filter without a null check. A missing timestamp becomes
        // DateTime.MinValue, so a later check that reports a real timestamp sees a mismatch and
        // reloads.
        _cachedContent = new KioskContent()
        {
            PropertyId = $"{propertyId}",
            AuthCode = authCode,
            PropertyContentLastChangedUtc = propertyVersions.Content?.PropertyContentLastChangedUtc ?? DateTime.MinValue,
            PropertyName = name.Content,
            CompanyLogo = logo.Content?.Uri,
            CompanyName = companyName.Content,
            Flags = flags.Content,
            QrCode = qrCode.Content,
            ShowQrCode = showQrCode.Content,
            CheckInQuestions = checkInQuestions.Content,
            RiskDtos = riskDtos.Content ?? new List<RiskDto>(),
            Rules = rules.Content,
            Boundary = boundary.Content,
            Contact = contact.Content,
            PropertyJobs = propertyJobs.Content,
            MonitoringCompanies = monitoringCompanies.Content,
            PropertyHosts = propertyHostsResponse.Content,
            LocationsOfInterest = locations.Content?
                .Select(b => b.ToModel())
                .ToList() ?? new List<LocationOfInterestModel>()
        };

        // The set removes duplicates, so a code returned by several endpoints is reported once.
        // The merged list is passed on even when it is empty.
        var allErrorsHashSet = new HashSet<BriroBex.Portable.Common.Enums.ErrorCode>();
        allErrorsHashSet.UnionWith(propertyVersions.ErrorCodes);
        allErrorsHashSet.UnionWith(name.ErrorCodes);
        allErrorsHashSet.UnionWith(logo.ErrorCodes);
        allErrorsHashSet.UnionWith(companyName.ErrorCodes);
        allErrorsHashSet.UnionWith(flags.ErrorCodes);
        allErrorsHashSet.UnionWith(qrCode.ErrorCodes);
        allErrorsHashSet.UnionWith(showQrCode.ErrorCodes);
        allErrorsHashSet.UnionWith(checkInQuestions.ErrorCodes);
        allErrorsHashSet.UnionWith(riskDtos.ErrorCodes);
        allErrorsHashSet.UnionWith(rules.ErrorCodes);
        allErrorsHashSet.UnionWith(boundary.ErrorCodes);
        allErrorsHashSet.UnionWith(contact.ErrorCodes);
        allErrorsHashSet.UnionWith(propertyJobs.ErrorCodes);
        allErrorsHashSet.UnionWith(monitoringCompanies.ErrorCodes);
        allErrorsHashSet.UnionWith(propertyHostsResponse.ErrorCodes);
        allErrorsHashSet.UnionWith(locations.ErrorCodes);

        // Handle errors
        _errorService.RaiseError(allErrorsHashSet.ToList());
    }

    /// <summary>
    /// Returns false after navigating away, so the caller should stop using the current page. It
    /// returns true otherwise, including when the check was throttled or the versions request
    /// failed without a forbidden code.
    /// </summary>
    public async Task<bool> CheckVersionAndContent(long propertyId, string authCode, NavigationManager navigationManager, bool isCheckInLink)
    {
        try
        {
            // Held for the whole check and refresh, so a getter cannot start a second load while
            // this one runs.
            await _firstPopulateSemaphore.WaitAsync();

            var updateCheckResult = await CheckIfUpdateNeeded($"{propertyId}", authCode);

            if (updateCheckResult.KioskNotAuthorized)
            {
                // Kiosk not authorized any more - force a forbidden response.
                navigationManager.NavigateTo("403", forceLoad: false, replace: false);
                return false;
            }

            // Checked before the content flag: a forced load restarts the app, which makes
            // refreshing this cache pointless.
            if (updateCheckResult.CodeUpdateNeeded)
            {
                // The service worker version of this app is out of date - reload it from scratch
                navigationManager.NavigateTo(KioskHome(propertyId, authCode, isCheckInLink), forceLoad: true);
                return false;
            }

            if (updateCheckResult.ContentUpdateNeeded)
            {
                await UpdateCache(propertyId, authCode);
            }
        }
        finally
        {
            // Released even if the check or refresh throws, so later callers are not blocked
            // forever.
            _firstPopulateSemaphore.Release();
        }

        return true;
    }

    /// <summary>
    /// Returns a KioskUpdatesNeeded with no flags set whenever it cannot or need not decide. This
    /// covers a throttled call and a failed request without a forbidden code.
    /// </summary>
    private async Task<KioskUpdatesNeeded> CheckIfUpdateNeeded(string propertyId, string authCode)
    {
        // If we've recently checked, we don't want to check again.
        if (_lastVersionCheckUtc != null && (DateTime.UtcNow - _lastVersionCheckUtc.Value < TimeSpan.FromMinutes(MinMinutesBetweenVersionChecks)))
        {
            // Example: after a check at 10:00, a call at 10:04 returns here. A call at exactly
            // 10:05 goes to the server, because the comparison is strictly less-than.
            return new KioskUpdatesNeeded();
        }

        if (_codeAssemblyVersion is null)
        {
            var assembly = GetType().Assembly;
            _codeAssemblyVersion = assembly.GetName().Version;
        }

        // This request is made in addition to the one LoadAndStoreKioskState makes if a reload
        // follows.
        var kioskVersions = await GetKioskVersions(propertyId, authCode);

        // if device is forbidden to view kiosk, indicate this so we can force forbidden view
        if (kioskVersions.ErrorCodes.Any(errorType => errorType is BriroBex.Portable.Common.Enums.ErrorCode.Forbidden or BriroBex.Portable.Common.Enums.ErrorCode.DeviceHasBeenBlockedByBriroBex))
        {
            return new KioskUpdatesNeeded
            {
                KioskNotAuthorized = true
            };
        }

        // Reached on a failure with no forbidden code. The check time is not recorded, so the next
        // call asks the server again at once.
        if (kioskVersions.Content is null)
        {
            return new KioskUpdatesNeeded();
        }

        var lastChangedUtc = kioskVersions.Content;
        // Any difference triggers a reload, whether the server's version is newer or older than
        // the local one.
        var codeUpdateNeeded = _codeAssemblyVersion != lastChangedUtc.ServerAssemblyVersion;
        // Besides a changed timestamp, a snapshot held for another property or auth code also
        // counts as stale, the same test PopulateCacheIfNeeded uses.
        var contentUpdateNeeded = _cachedContent == null ||
                                  _cachedContent.PropertyContentLastChangedUtc != lastChangedUtc.PropertyContentLastChangedUtc ||
                                  _cachedContent.PropertyId != $"{propertyId}" ||
                                  _cachedContent.AuthCode != authCode;

        _lastVersionCheckUtc = DateTime.UtcNow;

        return new KioskUpdatesNeeded
        {
            CodeUpdateNeeded = codeUpdateNeeded,
            ContentUpdateNeeded = contentUpdateNeeded
        };
    }

    /// <summary>
    /// Runs only while CheckVersionAndContent holds the semaphore. It therefore calls
    /// LoadAndStoreKioskState directly, since PopulateCacheIfNeeded would wait on the same
    /// semaphore. The event fires after the new snapshot is stored, so handlers read fresh data.
    /// </summary>
    private async Task UpdateCache(long propertyId, string authCode)
    {
        await LoadAndStoreKioskState(propertyId, authCode);
        
        ContentChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Used both by the version check and as one of the parallel requests of a full load.
    /// </summary>
    private async Task<Response<KioskVersionsDto>> GetKioskVersions(string propertyId, string authCode) 
        => await _httpService.Get<KioskVersionsDto>($"Kiosk/{propertyId}/{authCode}/Versions", true);
    
   #region get functions by property id

    /// <summary>
    /// Each getter first makes sure the snapshot belongs to the given property and auth code, then
    /// returns one of its fields. Overloads that take a long format it to a string, the same form
    /// LoadAndStoreKioskState stores.
    /// </summary>
    public async Task<string> GetCurrentPropertyName(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.PropertyName;
    }

    public async Task<string> GetCompanyLogo(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.CompanyLogo;
    }

    public async Task<string> GetCompanyName(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.CompanyName;
    }

    public async Task<List<LocationOfInterestModel>> GetLocationOfInterestModels(long propertyId, string authCode)
    {
        await PopulateCacheIfNeeded($"{propertyId}", authCode);
        return _cachedContent.LocationsOfInterest;
    }

    public async Task<List<CheckInQuestionDto>> CheckInQuestions(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.CheckInQuestions;
    }

    public async Task<string> GetQrCode(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.QrCode;
    }

    public async Task<bool> ShowQr(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.ShowQrCode;
    }

    public async Task<List<RiskDto>> GetAllRiskDtos(long propertyId, string authCode)
    {
        await PopulateCacheIfNeeded($"{propertyId}", authCode);
        return _cachedContent.RiskDtos;
    }

    /// <summary>
    /// A null sinceUtc returns every risk. Otherwise the bound is inclusive: with sinceUtc at
    /// 09:00, a risk modified at 09:00 is kept and one modified at 08:59 is dropped. Each call
    /// builds a new list.
    /// </summary>
    public async Task<List<RiskDto>> GetUnreadRiskDtos(long propertyId, string authCode, DateTime? sinceUtc)
    {
        await PopulateCacheIfNeeded($"{propertyId}", authCode);
        return _cachedContent.RiskDtos
            .Where(r => !sinceUtc.HasValue || r.LastModifiedUtc >= sinceUtc.Value)
            .ToList();
    }

    public async Task<KioskStateFlowDto> GetKioskFlowState(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.Flags;
    }

    public async Task<PropertyRulesDto> GetPropertyRulesDtoById(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.Rules;
    }

    public async Task<PropertyLocationDto> GetPropertyBoundary(long propertyId, string authCode)
    {
        await PopulateCacheIfNeeded($"{propertyId}", authCode);
        return _cachedContent.Boundary;
    }

    public async Task<List<JobDto>> GetPropertyJobs(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.PropertyJobs;
    }

    public async Task<List<KioskMonitoringCompanyDto>> GetMonitoringCompanies(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.MonitoringCompanies;
    }

    public async Task<List<KeyValuePair<long, string>>> GetPropertyHosts(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.PropertyHosts;
    }

    public async Task<ContactDto> GetPropertyContact(string propertyId, string authCode)
    {
        await PopulateCacheIfNeeded(propertyId, authCode);
        return _cachedContent.Contact;
    }

    #endregion


    /// <summary>
    /// Example: with a snapshot for "12"/"abc", a call for "13"/"abc" reloads everything, while a
    /// second call for "12"/"abc" returns at once. A load started here does not raise
    /// ContentChanged.
    /// </summary>
    private async Task PopulateCacheIfNeeded(string propertyId, string authCode)
    {
        // To ensure multiple requests of populate cache are not occurring at once (like one for locations and one for QR code on
        // kiosk home), use semaphore.
        // No cache has been retrieved yet OR the current cache was for a different property
        try
        {
            await _firstPopulateSemaphore.WaitAsync();

            if (_cachedContent is null
                || _cachedContent.PropertyId != propertyId
                || _cachedContent.AuthCode != authCode)
            {
                // long.Parse throws on a non-numeric id; the finally block still releases the
                // semaphore.
                await LoadAndStoreKioskState(long.Parse(propertyId), authCode);
            }
        }
        finally
        {
            _firstPopulateSemaphore.Release();
        }
    }
}
