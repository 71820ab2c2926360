/*
 * Holds a movement trace's settings and results and filters the movements by direction flags and a
 * step limit. GetRelevantMovements is the shared filter: TotalProperties and
 * TotalUniqueConnections both count over its output. Changing TraceForward, TraceBack, TracePaths
 * or MaxSteps therefore changes both totals.
 */
using Portable.Dtos.Monitor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services.Caches;

namespace Brirobex.WebBlazor.Components.Models;

public class ConnectionTraceModel
{
    public List<MovementPropertyIdDto> PropertiesOfInterest { get; set; } = [];
    public List<MovementTracingStepModel> Movements { get; set; } = [];
    public List<OsiConnectionType> SelectedConnectionTypes { get; set; } = [];
    public bool TraceForward { get; set; } = true;
    public bool TraceBack { get; set; } = true;
    public bool TracePaths { get; set; }
    public bool ShowArrows { get; set; } = true;
    public int MaxSteps { get; set; } = 1;

    public List<MovementTracingStepModel> GetRelevantMovements()
    {
        List<MovementTracingStepModel> relevantMovements = [];

        foreach (var movement in Movements)
        {
            // Works on a copy with every step cleared, so the stored Movements keep their original
            // step values.
            var relevantMovement = new MovementTracingStepModel
            {
                MovementId = movement.MovementId,
                ObfuscatedUserId = movement.ObfuscatedUserId,
                DateTimeUtc = movement.DateTimeUtc,
                MovementType = movement.MovementType,
                SourceProperty = movement.SourceProperty,
                DestinationProperty = movement.DestinationProperty,
                Tags = movement.Tags,
                Notes = movement.Notes,
                BackStep = null,
                ForwardStep = null,
                ShortestPathStep = null,
            };

            // A null step compares false with <=, so it stays null. With MaxSteps 1, a forward
            // step of 1 is kept and a forward step of 2 is cleared.
            if (TraceForward && movement.ForwardStep <= MaxSteps)
            {
                relevantMovement.ForwardStep = movement.ForwardStep;
            }

            if (TraceBack && movement.BackStep <= MaxSteps)
            {
                relevantMovement.BackStep = movement.BackStep;
            }

            if (TracePaths && movement.ShortestPathStep <= MaxSteps)
            {
                relevantMovement.ShortestPathStep = movement.ShortestPathStep;
            }

            // A movement with no step left after filtering is left out of the result.
            if (relevantMovement.BackStep == null &&
                relevantMovement.ForwardStep == null &&
                relevantMovement.ShortestPathStep == null)
            {
                continue;
            }

            relevantMovements.Add(relevantMovement);
        }

        return relevantMovements;
    }

    /// <summary>
    /// Merges both ends of every relevant movement with PropertiesOfInterest and removes duplicates
    /// by their string form. It then replaces each id with the cached full Id where the cache has
    /// one, and removes duplicates again, so different ids that resolve to the same property count
    /// once.
    /// </summary>
    public int TotalProperties(IMovementPropertyLocationCacheService cacheService)
    {
        return GetRelevantMovements()
            .SelectMany(m => new List<MovementPropertyIdDto?> { m.SourceProperty, m.DestinationProperty })
            .Union(PropertiesOfInterest)
            .ToList()
            .DistinctBy(idDto => idDto.ToString())
            .Select(idDto => cacheService.Get(idDto)?.Id ?? idDto)
            .ToList()
            .DistinctBy(fullDto => fullDto?.ToString())
            .Count();
    }

    public int TotalUniqueConnections()
    {
        return GetRelevantMovements()
            .Select(m =>
            {
                // Sorting the pair means A to B and B to A form the same tuple, so the hash set
                // counts each connection once whatever its direction.
                var propertiesSorted = new List<string>() { m.SourceProperty.ToString(), m.DestinationProperty.ToString() }
                    .Order()
                    .ToList();

                return (propertiesSorted.First(), propertiesSorted[1]);
            })
            .ToHashSet()
            .Count;
    }
}
