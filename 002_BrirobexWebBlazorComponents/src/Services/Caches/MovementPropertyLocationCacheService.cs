/*
 * Keeps an in-memory copy of one company's monitored property locations, fetched from the
 * monitored-properties service and indexed two ways so a movement's property can be resolved by
 * either id. Update refetches the list and rebuilds both dictionaries when the company changes or
 * 15 minutes have passed since the last fetch. Get only reads the dictionaries, so it finds
 * nothing until Update has run once. Each refresh assigns new collections rather than clearing the
 * old ones.
 */
using System.Diagnostics;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;
using Serilog;

namespace Brirobex.WebBlazor.Components.Services.Caches;

/// <summary>
/// Caches one company's monitored property locations, looked up by Brirobex id or by industry id.
/// </summary>
public class MovementPropertyLocationCacheService : IMovementPropertyLocationCacheService
{
    public List<MonitoredPropertyFullLocationDto> PropertyLocationDtosList { get; set; } = new();
    public Dictionary<long, MonitoredPropertyFullLocationDto> PropertyLocationDtos { get; set; } = new();
    public Dictionary<string, MonitoredPropertyFullLocationDto> PropertyLocationDtosByIndustryId { get; set; } = new();

    private long _companyId;
    /// <summary>
    /// MinValue makes the first Update always fetch, because MinValue plus 15 minutes is never
    /// later than now.
    /// </summary>
    private DateTime _lastUpdated = DateTime.MinValue;
    private const int RefreshPeriodMinutes = 15;

    private readonly IMonitoredPropertiesService _monitoredPropertiesService;

    public MovementPropertyLocationCacheService(IMonitoredPropertiesService monitoredPropertiesService)
    {
        _monitoredPropertiesService = monitoredPropertiesService;
    }
    /// <summary>
    /// The Brirobex id is tried before the industry id. Null is returned when neither matches or
    /// both are absent.
    /// </summary>
    public MonitoredPropertyFullLocationDto Get(MovementPropertyIdDto dto)
    {
        if (dto.BrirobexId.HasValue)
        {
            if (PropertyLocationDtos.TryGetValue(dto.BrirobexId.Value, out var propertyLocation))
                return propertyLocation;
        }

        if (!string.IsNullOrWhiteSpace(dto.IndustryId))
        {
            if (PropertyLocationDtosByIndustryId.TryGetValue(dto.IndustryId, out var propertyLocation))
                return propertyLocation;

        }

        return null;
    }

    public async Task Update(long companyId)
    {
        var sw = Stopwatch.StartNew();
        
        // The cache is reused only when it is both fresh and for the same company. For example,
        // after a fill at 10:00, a call at 10:14 returns early, while a call at 10:15:00 or later
        // fetches again.
        if (_lastUpdated.AddMinutes(RefreshPeriodMinutes) > DateTime.Now && _companyId == companyId)
        {
            return;
        }
        
        PropertyLocationDtosList = await _monitoredPropertiesService.GetAllMonitoredPropertiesBoundaries(companyId);

        // DistinctBy runs before the null filter and keeps the first location for each id, so
        // duplicate ids cannot make ToDictionary throw. All entries with a null id collapse into
        // one, which the Where then drops.
        PropertyLocationDtos = PropertyLocationDtosList
            .DistinctBy(p => p.Id.BrirobexId)
            .Where(p => p.Id.BrirobexId.HasValue)
            .ToDictionary(p => p.Id.BrirobexId.Value, p => p);

        PropertyLocationDtosByIndustryId = PropertyLocationDtosList
            .DistinctBy(p => p.Id.IndustryId)
            .Where(p => !string.IsNullOrWhiteSpace(p.Id.IndustryId))
            .ToDictionary(p => p.Id.IndustryId, p => p);

        // The timestamp and company are recorded only after the fetch succeeds, so a failed fetch
        // is retried on the next call.
        _lastUpdated = DateTime.Now;
        _companyId = companyId;
        sw.Stop();

        Log.Information($"Time to get property locations for movements from server: {sw.Elapsed}");
    }
}
