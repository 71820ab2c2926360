/*
 * Turns the connection-tracing steps passed in as parameters into a CSV file that the browser
 * downloads. DownloadCsv sorts the steps newest first and builds one dynamic row per step, with
 * the steps processed concurrently. Each row gets fixed columns first, then source and destination
 * contact columns looked up through the monitored-properties service, then one column per tag.
 * CsvHelper writes the rows into a memory stream, which is handed to the download wrapper. That
 * wrapper is created in OnInitializedAsync and must exist before a download starts.
 */
using CsvHelper;
using System.Dynamic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Monitor;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing;

public partial class ConnectionTracingHeader
{
    /// <summary>
    /// True while a CSV is being built and sent; the finally block resets it even when a step
    /// throws.
    /// </summary>
    private bool _loading;
    private DownloadFileWrapper _downloadFileWrapper = default!;

    [Parameter] public List<MovementTracingStepModel> TraceData { get; set; } = default!;
    [Parameter] public List<MovementPropertyIdDto> PropertyIdDtos { get; set; } = default!;
    [Parameter] public string IndustryIdName { get; set; } = default!;
    [Parameter] public long CompanyId { get; set; }

    [Inject] private IMonitoredPropertiesService MonitoredPropertiesService { get; set; } = default!;
    [Inject] private IJSRuntime JsRuntime { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        _downloadFileWrapper = await DownloadFileWrapper.CreateInstance(JsRuntime);
    }

    private async Task DownloadCsv()
    {
        // With no steps, no file is produced and the loading flag is never set.
        if (TraceData == null || !TraceData.Any())
        {
            return;
        }

        try
        {
            _loading = true;
            // A single movement step decides both tag padding and whether every row gets a Notes
            // column.
            var anyMovements = TraceData.Any(m => m.MovementType == BriroBex.Portable.Common.Enums.OsiConnectionType.Movements);
            if (anyMovements)
            {
                // Padding gives every row the same tag keys, so all rows share one column set.
                PopulateMissingTags();
            }

            // Task.WhenAll returns results in input order, so rows stay newest first even though
            // they are built concurrently.
            var csvRows = (await Task.WhenAll(TraceData.OrderByDescending(m => m.DateTimeUtc)
                .Select(step => BuildCsvRow(step, anyMovements)))).ToList();

            // Disposing the writers flushes all buffered rows into the stream, and MemoryStream
            // still allows ToArray after it has been disposed.
            var memoryStream = new MemoryStream();
            await using (var writer = new StreamWriter(memoryStream))
            await using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture, leaveOpen: false))
            {
                await csv.WriteRecordsAsync(csvRows);
            }

            await _downloadFileWrapper.DownloadAs(GetFileName(), memoryStream.ToArray());
        }
        finally
        {
            _loading = false;
        }
    }

    private void PopulateMissingTags()
    {
        // Gathers every tag key used by any step, each key once.
        var distinctKeys = TraceData
            .SelectMany(m => m.Tags.Keys)
            .Distinct().ToList();

        //create empty string for each key if that movement doesn't have
        foreach (var movement in TraceData)
        {
            foreach (var key in distinctKeys)
            {
                if (!movement.Tags.ContainsKey(key))
                {
                    // This changes the caller's step models in place; a list holding one empty
                    // string joins to an empty cell in BuildCsvRow.
                    movement.Tags[key] = new List<string> { "" };
                }
            }
        }
    }

    private string GetFileName()
    {
        // Define a regular expression that matches invalid filename characters
        var invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
        // Escaping keeps characters such as ']' or '\' literal inside the character class, so an
        // industry id "A/B" becomes "AB".
        var invalidCharsRegex = new Regex($"[{Regex.Escape(invalidChars)}]");

        // PropertyIdDtos must hold at least one item, because the first one names the file.
        var firstProperty = PropertyIdDtos.First();
        var industryId = firstProperty.IndustryId ?? "";
        var safeIndustryId = invalidCharsRegex.Replace(industryId, "");
        return
            $"{Resource.ConnectionTracingCsvFileNamePrefix}_{DateTime.Now.ToShortDateString()}_{firstProperty.BrirobexId}_{safeIndustryId}.csv";
    }

    private async Task<dynamic> BuildCsvRow(MovementTracingStepModel dto, bool anyMovements)
    {
        var row = new ExpandoObject();
        var columns = (ICollection<KeyValuePair<string, object>>)row;

        await AddGenericColumns(dto, columns, anyMovements);

        if (dto.Tags.Any()) 
        {
            // ExpandoObject rejects a duplicate key when one is added. A tag key that equals a
            // generic column name is therefore renamed to the Question text, then ": ", then the
            // key.
            var headerList = columns.Select(e => e.Key).ToHashSet();
            // Sorting by key keeps the tag columns in the same order on every row.
            foreach (var kvp in dto.Tags.OrderBy(kvp => kvp.Key))
            {
                // Multiple values share one cell, so ["a","b"] becomes "a, b".
                var column = headerList.Contains(kvp.Key)
                    ? new KeyValuePair<string, object>(Resource.Question + ": " + kvp.Key,
                        string.Join(", ", kvp.Value))
                    : new KeyValuePair<string, object>(kvp.Key, string.Join(", ", kvp.Value));
                columns.Add(column);
                headerList.Add(kvp.Key);
            }
        }

        return row;
    }

    private async Task AddGenericColumns(MovementTracingStepModel dto, ICollection<KeyValuePair<string, object>> columns, bool anyMovements)
    {
        // The order of these calls sets the CSV column order, and missing steps or properties
        // leave null cells.
        columns.Add(new(Resource.Date, dto.DateTimeUtc?.ToLocalDateString()));

        columns.Add(new(Resource.SourcePropertyBrirobexId, dto.SourceProperty?.BrirobexId?.ToString()));
        columns.Add(new(string.Format(Resource.SourcePropertyIndustryId, IndustryIdName), dto.SourceProperty?.IndustryId));
        columns.Add(new(Resource.DestinationPropertyBrirobexId, dto.DestinationProperty?.BrirobexId?.ToString()));
        columns.Add(new(string.Format(Resource.DestinationPropertyIndustryId, IndustryIdName), dto.DestinationProperty?.IndustryId));

        columns.Add(new(Resource.Type, dto.MovementType?.GetLocalizedDescription()));
        columns.Add(new(Resource.StepsBack, dto.BackStep?.ToString()));
        columns.Add(new(Resource.StepsForward, dto.ForwardStep?.ToString()));
        columns.Add(new(Resource.PotentialPathsSteps, dto.ShortestPathStep?.ToString()));
        // Notes depends on the export-wide flag rather than this step's type, so every row has the
        // same columns.
        if (anyMovements)
        {
            columns.Add(new(Resource.Notes, dto.Notes));
        }
        columns.Add(new(Resource.User, dto.ObfuscatedUserId));

        await AddContactColumns(columns, Resource.SourceProperty, dto.SourceProperty);
        await AddContactColumns(columns, Resource.DestinationProperty, dto.DestinationProperty);
    }

    private async Task AddContactColumns(ICollection<KeyValuePair<string, object>> columns, string prefix, MovementPropertyIdDto? propertyIdDto)
    {
        OsiPropertyOrSuggestedPropertyDto? propertyDto = null;
        // The lookup only runs when a BrirobexId is present; otherwise the contact columns stay
        // blank.
        if (propertyIdDto?.BrirobexId != null)
        {
            propertyDto = await GetPropertyDto(propertyIdDto);
        }

        if (propertyDto != null)
        {
            columns.Add(new(string.Format(Resource.ConnectionTracingContactAddress, prefix), propertyDto.Address));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactEmailAddress, prefix), propertyDto.ContactEmail));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactPhoneNumber, prefix), propertyDto.ContactPhoneNumber));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactFirstName, prefix), propertyDto.ContactFirstName));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactLastName, prefix), propertyDto.ContactLastName));
        }
        else
        {
            // Blank values keep the five contact columns present on rows without a matching
            // property.
            columns.Add(new(string.Format(Resource.ConnectionTracingContactAddress, prefix), ""));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactEmailAddress, prefix), ""));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactPhoneNumber, prefix), ""));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactFirstName, prefix), ""));
            columns.Add(new(string.Format(Resource.ConnectionTracingContactLastName, prefix), ""));
        }
    }

    private async Task<OsiPropertyOrSuggestedPropertyDto?> GetPropertyDto(MovementPropertyIdDto movementPropertyIdDto)
    {
        // The whole property list is fetched on every call, so each row can trigger up to two
        // fetches.
        var propertyDtos = await MonitoredPropertiesService.GetMonitoredOrSuggestedProperties(CompanyId, false);
        // Only real properties match; suggestions are skipped even when their ID equals the
        // BrirobexId.
        var propertyDto = propertyDtos?.FirstOrDefault(p =>
            p.IsRealProperty && p.PropertyIdOrSuggestionId == movementPropertyIdDto.BrirobexId);
        return propertyDto;
    }
}
