/*
 * Builds an HTML summary fragment for a group of traced movements. It shows counts per connection
 * type, counts per step bucket for the chosen tracing direction, and tallies of tag answers. It
 * ends with "from" and "to" property cards that carry contact details. GetHtml runs the four
 * builders and concatenates their results, and the property cards come from the first movement
 * alone, resolved through the location cache and then the property service. Tag text, addresses,
 * industry ids and contact details pass through Encode (HTML encoding), while resource strings are
 * inserted as they are.
 */
using System.Net;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Caches;
using Portable.Dtos;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Monitor;
using Serilog;

namespace Brirobex.WebBlazor.Components.Models.HtmlBuilders;

internal class MovementsGroupHtmlBuilder
{
    public async Task<string> GetHtml(
        IPropertyService propertyService,
        IMovementPropertyLocationCacheService cache,
        List<MovementTracingStepModel> movements,
        List<OsiPropertyOrSuggestedPropertyDto> contactDtos,
        GetMovementFormTemplateDto movementFormTemplateDto,
        TracingConnectionType tracingConnectionType)
    {
        string typesHtml = GetTypesHtml(movements);
        string tagsHtml = GetTagsHtml(movements, movementFormTemplateDto);
        string stepsHtml = GetStepsHtml(movements, tracingConnectionType);
        string propertiesHtml = await GetSourceDestinationPropertiesHtml(propertyService, movements, cache, contactDtos);
        // Output order is types, steps, tags, properties, which differs from the call order. If
        // the property section returns null, C# concatenation treats it as an empty string, so the
        // other sections still appear.
        return typesHtml + stepsHtml + tagsHtml + propertiesHtml;
    }

    private string GetTypesHtml(IReadOnlyCollection<MovementTracingStepModel> movements)
    {
        string html = "";
        
        // Show the types of movements
        html += "<div class='connection-titles-container'>";

        int checkInConnections = movements.Count(m => m.MovementType == OsiConnectionType.CheckInConnection);
        int binMovements = movements.Count(m => m.MovementType == OsiConnectionType.BinMovement);
        // Recorded movements are the remainder, so any type other than check-in connection or bin
        // movement is counted here. For example, 5 movements with 2 check-ins and 1 bin movement
        // give 3 recorded.
        int recordedMovements = movements.Count - checkInConnections - binMovements;

        bool hasCheckInConnections = checkInConnections > 0;
        bool hasBinMovements = binMovements > 0;
        bool hasRecordedMovements = recordedMovements > 0;

        if (hasCheckInConnections)
        {
            // A trailing comma is appended only when a later section will follow, so the last
            // title shown never ends with a comma.
            string checkInConnectionString = StringUtils.Pluralisation(checkInConnections, Resource.CheckInConnection, Resource.CheckInConnections) + ((hasBinMovements || hasRecordedMovements) ? "," : "");
            html +=
                $"<div class='connection-title' title='{Resource.CheckInConnectionsTooltip}'><span class='movement-count font-bold'>{checkInConnections}</span>{checkInConnectionString} </div>";
        }

        if (hasBinMovements)
        {
            string binMovementsString = StringUtils.Pluralisation(binMovements, Resource.BinMovement, Resource.BinMovements) + (hasRecordedMovements ? "," : "");
            html +=
                $"<div class='connection-title' title='{Resource.RecordedMovementTooltip}'><span class='movement-count font-bold'>{binMovements}</span>{binMovementsString} </div>";
        }

        if (hasRecordedMovements)
        {
            string recordedMovementsString = StringUtils.Pluralisation(recordedMovements, Resource.RecordedMovement, Resource.RecordedMovements);
            html +=
                $"<div class='connection-title' title='{Resource.RecordedMovementTooltip}'><span class='movement-count font-bold'>{recordedMovements}</span>{recordedMovementsString} </div>";
        }
        
        html += "</div>";
        return html;
    }

    private string GetTagsHtml(
        IReadOnlyCollection<MovementTracingStepModel> movements,
        GetMovementFormTemplateDto movementFormTemplateDto)
    {
        // An empty group yields no tag markup at all, not even an empty container.
        if (!movements.Any()) return "";
        
        // Create a list of all the tags (all tags for the bin movements, but only the tags of questions shown in graphs for the recorded movements)
        List<KeyValuePair<string, List<string>>> tags = new List<KeyValuePair<string, List<string>>>();

        // Recorded movements contribute only tags whose key is a question flagged IsShownInGraphs.
        // Bin movements contribute every tag.
        HashSet<string> questionsToShowTagsFor = movementFormTemplateDto.Questions
            .Where(q => q.IsShownInGraphs)
            .Select(q => q.Tag)
            .ToHashSet();
            
        if (questionsToShowTagsFor.Any())
        {
            // This filters on RecordedMovement explicitly, so movement types that GetTypesHtml
            // counts as "recorded" by remainder add no tags here.
            tags.AddRange(movements
                .Where(m => m.MovementType == OsiConnectionType.RecordedMovement)
                .SelectMany(m => m.Tags)
                .Where(kvp => questionsToShowTagsFor.Contains(kvp.Key)));
        }

        List<MovementTracingStepModel> binMovements = movements.Where(m => m.MovementType == OsiConnectionType.BinMovement).ToList();
        if (binMovements.Any())
        {
            tags.AddRange(binMovements.SelectMany(m => m.Tags));
        }

        // Nothing to show, for example when no question is flagged and there are no bin movements.
        if (!tags.Any()) return "";

        
        // Group the values by key
        List<(string group, IEnumerable<List<string>> answersGroupedByKey)> groups = tags
            .GroupBy(m => m.Key)
            .Select(group => (group.Key, group.Select(g => g.Value)))
            .ToList();

        string tagsHtml = "";
        
        foreach ((string group, IEnumerable<List<string>> answersGroupedByKey) in groups)
        {
            // Each group's markup is appended to the accumulated string, which is passed in and
            // returned.
            tagsHtml = GetTagsHtmlForGroup(tagsHtml, (group, answersGroupedByKey));
        }

        return tagsHtml;
    }

    private static string GetTagsHtmlForGroup(string tagsHtml, (string group, IEnumerable<List<string>> answersGroupedByKey) group)
    {
        tagsHtml += "<div class='tag-group-title'>" + Encode(group.group) + "</div>";
        
        tagsHtml += "<div class='tags-container'>";
        
        // Combine multiselect options into a single string
        IEnumerable<string> concatenatedAnswers = group.answersGroupedByKey.Select(answers => string.Join(" ", answers.Order()));
        // Each answer list is sorted and joined with spaces, so the same multiselect choices in
        // any order collapse into one value. For example, ["B","A"] and ["A","B"] both become "A
        // B" and are counted as 2.
        IEnumerable<(string value, int count)> valuesGroupedByValue = 
            concatenatedAnswers
                .GroupBy(answers => answers)
                .Select(g => (g.Key, g.ToList().Count)
                );

        foreach ((string value, int count) valueGroup in valuesGroupedByValue.ToList())
        {
            int count = valueGroup.count;
            string value = valueGroup.value;
            tagsHtml +=
                $"<div class='tag-container'><b>{count}</b>{Resource.Of.ToLowerInvariant()} {Encode(value)}</div>";
        }

        tagsHtml += "</div>";
        return tagsHtml;
    }

    private string GetStepsHtml(IReadOnlyCollection<MovementTracingStepModel> movements, TracingConnectionType tracingConnectionType)
    {
        // Show the step bucket for the movements
        string stepHtml = AddStepGroupsHtml(movements, tracingConnectionType);

        // The steps-container wrapper is always emitted, even when AddStepGroupsHtml returns an
        // empty string.
        return
            "<div class='steps-container'>" +
            stepHtml +
            "</div>";
    }

    /// <summary>
    /// Each movement is bucketed by its step for the chosen direction, and a null step is mapped to
    /// 6. Buckets keyed 6 are then dropped, so movements with no step are left out along with those
    /// whose step is exactly 6. For example, forward steps [1,1,3,null,6] give rows (1,2) and
    /// (3,1). Any direction other than the three handled returns an empty string.
    /// </summary>
    private string AddStepGroupsHtml(IReadOnlyCollection<MovementTracingStepModel> movements, TracingConnectionType tracingConnectionType)
    {
        List<IGrouping<int, MovementTracingStepModel>> groupedByStepCount;
        switch (tracingConnectionType)
        {
            case TracingConnectionType.Forward:
                groupedByStepCount = movements.GroupBy(m => m.ForwardStep ?? 6).ToList();
                break;
            case TracingConnectionType.Back:
                groupedByStepCount = movements.GroupBy(m => m.BackStep ?? 6).ToList();
                break;
            case TracingConnectionType.Path:
                groupedByStepCount = movements.GroupBy(m => m.ShortestPathStep ?? 6).ToList();
                break;
            default:
                return "";
        }

        List<(int Step, int Count)> stepGroups = groupedByStepCount
            .Select(g => (Step: g.Key, Count: g.Count()))
            .Where(kvp => kvp.Step != 6) // Filter out steps 6
            .OrderBy(o => o.Step)
            .ToList();

        if (!stepGroups.Any()) return "";
        
        string stepHtml = "";
        foreach ((int Step, int Count) in stepGroups)
        {
            int step = Step;
            int count = Count;

            string rowString = GetStepsGroupRowString(count, step, tracingConnectionType);
            string connectionHtml = "<div class='connection'>" + rowString + "</div>";
            stepHtml += connectionHtml;
        }

        return stepHtml;
    }

    /// <summary>
    /// Forward and Back rows put the movement count first. Path rows put the step description first
    /// and always use the singular step word with a "part of" prefix. Only the Back label is
    /// lowercased. The throwing default cannot be reached from AddStepGroupsHtml, which returns
    /// early for other directions.
    /// </summary>
    private string GetStepsGroupRowString(int count, int steps, TracingConnectionType tracingConnectionType)
    {
        string tracingConnectionTypeString = tracingConnectionType switch
        {
            TracingConnectionType.Forward => Resource.Forward,
            TracingConnectionType.Back => Resource.Back.ToLowerInvariant(),
            TracingConnectionType.Path => Resource.Path,
            _ => throw new ArgumentOutOfRangeException(nameof(tracingConnectionType), tracingConnectionType, null),
        };
        
        // For example, Forward with steps 1 gives the singular word and steps 2 gives the plural,
        // while Path with steps 3 still gives the singular.
        string stepOrSteps = (steps == 1 || tracingConnectionType == TracingConnectionType.Path) ?  Resource.Step : Resource.Steps;
        string partOf = tracingConnectionType == TracingConnectionType.Path ? Resource.PartOf : "";
        // When partOf is empty, the string starts with a space.
        string countOfSteps = $"{partOf} {steps} {stepOrSteps} {tracingConnectionTypeString}";
        string count_ = count.ToCountWithPluralisation(Resource.Movement, Resource.Movements.ToLowerInvariant());

        if (tracingConnectionType != TracingConnectionType.Path)
        {
            return "<span class='step'>" + count_ + ":</span> " + countOfSteps;
        }
        else
        {
            return countOfSteps + ": <span class='step'>" + count_ + "</span>";
        }
    }

    private async Task<string> GetSourceDestinationPropertiesHtml(
        IPropertyService propertyService,
        IEnumerable<MovementTracingStepModel> movements,
        IMovementPropertyLocationCacheService cache,
        IReadOnlyCollection<OsiPropertyOrSuggestedPropertyDto> contactDtos)
    {
        // First throws on an empty sequence, so this section needs at least one movement. Every
        // movement in the group is assumed to share the first one's source and destination.
        MovementTracingStepModel first = movements.First();
        var srcProperty = cache.Get(first.SourceProperty);
        var destProperty = cache.Get(first.DestinationProperty);

        // Both properties need a cached entry with an Brirobex id, because the address and the
        // contacts are looked up by that id.
        if (srcProperty == null || destProperty == null || srcProperty.Id.BrirobexId is null || destProperty.Id.BrirobexId is null)
        {
            // Returning null drops only the property cards, because GetHtml's concatenation turns
            // null into an empty string.
            Log.Error($@"Got location but no id for {first.SourceProperty} or {first.DestinationProperty}");
            return null;
        }
        // The two lookups are awaited one after the other, not in parallel.
        var srcPropertyDetails = await propertyService.GetPropertyTextById(srcProperty.Id.BrirobexId.Value);
        var destPropertyDetails = await propertyService.GetPropertyTextById(destProperty.Id.BrirobexId.Value);

        // Contacts are matched by comparing the Brirobex id with PropertyIdOrSuggestionId.
        string srcContactString = GetContactHtml(contactDtos, srcProperty.Id.BrirobexId.Value);
        string destContactString = GetContactHtml(contactDtos, destProperty.Id.BrirobexId.Value);
        
        // The "from" and "to" labels come from resources and are not encoded. The address and
        // industry id are encoded.
        string propertiesHtml = $@"
<div class='movement-properties-container'>
    <div class='movement-property-card'>
        <div class='d-flex justify-space-between'>
            <div class='between-text'>{Resource.From}</div>  
        </div>
        <div class='address' id='address1'>
            <div>{Encode(srcPropertyDetails.Address)}</div>
            <div>{Encode(srcProperty.Id.IndustryId)}</div>
        </div>
    {srcContactString}
    </div>
    <div class='movement-property-card'>
        <div class='d-flex justify-space-between'>
            <div class='between-text'>{Resource.To}</div>
        </div>
        <div class='address' id='address2'>
            <div>{Encode(destPropertyDetails.Address)}</div>
            <div>{Encode(destProperty.Id.IndustryId)}</div>
        </div>
    {destContactString}
    </div>
</div>
";
        return propertiesHtml;
    }

    private static string Encode(object? value)
    {
        // The null-conditional ToString lets a null value reach HtmlEncode without throwing.
        return WebUtility.HtmlEncode(value?.ToString());
    }

    private string GetContactHtml(IEnumerable<OsiPropertyOrSuggestedPropertyDto> contactDtos, long propertyId)
    {
        // Only the first matching entry is used if several share the same id.
        OsiPropertyOrSuggestedPropertyDto? dto = contactDtos.FirstOrDefault(p => p.PropertyIdOrSuggestionId == propertyId);
        string contactDetails;

        // If either phone or email is present, both lines are rendered, so one of them may be
        // empty. When no entry matches, dto is null and both checks see null, which falls through
        // to "-".
        if (!string.IsNullOrWhiteSpace(dto?.ContactPhoneNumber) ||
            !string.IsNullOrWhiteSpace(dto?.ContactEmail))
        {
            contactDetails =
                $@"<div class='contact-line-bold'>{Encode(dto.ContactPhoneNumber)}</div>
                     <div class='contact-line-bold'>{Encode(dto.ContactEmail)}</div>";
        }
        else
        {
            contactDetails = "-";
        }

        // The contact container and its label are always emitted, whether details were found or
        // not.
        string contactHtml = $@"
<div class='contact-container'>
    <div class='contact-line mt-2'>{Resource.PropertyContact}</div>
    {contactDetails}
</div>
";
        return contactHtml;
    }
}
