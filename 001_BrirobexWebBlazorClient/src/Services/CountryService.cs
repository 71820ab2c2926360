/*
 * Supplies the country list, the user's IP-based location and the user's current country, caching
 * each in a field for the life of this instance. GetCurrentCountry combines the other two: it
 * loads the cached countries, gets the IP info and picks the country whose IsoDualCode matches the
 * looked-up code. The IP lookup returns a fixed fallback result when no API key is set or the
 * request or parsing fails.
 */
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Serilog;
using System.Globalization;

namespace Brirobex.WebBlazor.Client.Services;

public class CountryService : ICountryService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    private readonly ISettings _settings;
    private CountryDto _currentCountry;
    private List<CountryDto> _countries;
    private IpLookupResult _ipInfo;

    public CountryService(
        IHttpService httpService,
        IErrorService errorService,
        ISettings settings
    )
    {
        _httpService = httpService;
        _errorService = errorService;
        _settings = settings;
    }

    public Task<List<CountryDto>> GetCountries()
    {
        return GetOrUpdateCachedCountries();
    }

    public async Task<IpLookupResult> GetUserIpInfo()
    {
        if (_ipInfo != null)
        {
            return _ipInfo;
        }

        _ipInfo = await DoIpInfoLookup();

        return _ipInfo;
    }

    /// <summary>
    /// Only a found country is cached. When no IsoDualCode matches, null is returned and the match
    /// is tried again on the next call, while the country list and IP info stay cached.
    /// </summary>
    public async Task<CountryDto> GetCurrentCountry()
    {
        if (_currentCountry != null)
        {
            return _currentCountry;
        }

        var countries = await GetOrUpdateCachedCountries();
        var lookupInfo = await GetUserIpInfo();
        // "NZ" is used when the lookup result has no country.
        var countryCode = lookupInfo?.Country ?? "NZ";

        _currentCountry = countries?.FirstOrDefault(c => c.IsoDualCode == countryCode);

        return _currentCountry;
    }

    /// <summary>
    /// If the response content is null, the cache stays empty and the next call fetches again.
    /// </summary>
    private async Task<List<CountryDto>> GetOrUpdateCachedCountries()
    {
        if (_countries != null)
        {
            return _countries;
        }

        var response = await _httpService.Get<List<CountryDto>>(ApiRoutes.Countries.GetCountries());
        _errorService.HandleAnyErrors(response);
            
        _countries = response.Content;

        return _countries;
    }

    private async Task<IpLookupResult> DoIpInfoLookup()
    {
        // This is returned on every failure path, so DoIpInfoLookup never hands back null.
        var failureLookupResult = new IpLookupResult("NZ", -40.9006, 172.6416);
        if (string.IsNullOrEmpty(_settings.IpInfoKey))
        {
            Log.Warning("Could not get user IP info from 3rd party API (https://ipinfo.io/) as there is no set API key");
            return failureLookupResult;
        }
        
        Response<IpLookupResponse> response;
        (double latitude, double longitude) coordinates;
        try
        {
            response = await _httpService.GetRaw<IpLookupResponse>("https://ipinfo.io/json?token="+_settings.IpInfoKey);
            // Loc is split on the comma and parsed with the invariant culture, so "12.5,-3.25"
            // becomes (12.5, -3.25). A null, missing or malformed value throws here and lands in
            // the catch, which returns the fallback.
            var latLong = response.Content.Loc.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToList();
            coordinates = (latLong[0], latLong[1]);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to get user IP info from 3rd party API (https://ipinfo.io/)");
            return failureLookupResult;
        }
            
        return new IpLookupResult(response.Content.Country, coordinates.latitude, coordinates.longitude);
    }
}
