/*
 * Maps a movement tracing step DTO to its display model, copying the DTO fields across and
 * returning null for a null DTO.
 */
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    internal static class MovementTracingStepExtensions
    {
        internal static MovementTracingStepModel? ToModel(this MovementTracingStepDto? dto)
        {
            if (dto == null)
            {
                return null;
            }

            return new MovementTracingStepModel()
            {
                DropDownOpen = false,
                MovementId = dto.MovementId,
                ObfuscatedUserId = dto.ObfuscatedUserId,
                DateTimeUtc = dto.DateTimeUtc,
                MovementType = dto.MovementType,
                SourceProperty = dto.SourceProperty,
                DestinationProperty = dto.DestinationProperty,
                Tags = dto.Tags,
                Notes = dto.Notes,
                BackStep = dto.BackStep,
                ForwardStep = dto.ForwardStep,
                ShortestPathStep = dto.ShortestPathStep
            };
        }
    }
}
