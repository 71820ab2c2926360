/*
 * Converts location-of-interest data from the DTO received into the editable model, and from the
 * model into the separate create and update DTOs sent out. ToModel wraps the DTO's location and
 * colour together in a LocationOfInterestLocationModel. The two outgoing conversions rebuild a
 * GeoJSON Feature from that model's geometry and send a missing type as Unknown. All three return
 * null for null input.
 */
using GeoJSON.Net.Feature;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using BriroBex.Portable.Common.DataEnums;
using Portable.Dtos.FarmContent;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class LocationOfInterestDtoExtensions
{
    public static LocationOfInterestModel? ToModel(this LocationOfInterestDto? dto)
    {
        if (dto == null)
        {
            return null;
        }

        return new LocationOfInterestModel
        {
            Id = dto.Id,
            Name = dto.Name,
            Location = new LocationOfInterestLocationModel(dto.Location, dto.Color),
            Color = dto.Color,
            Notes = dto.Notes,
            Reference = dto.Reference,
            Type = dto.Type,
            AreaSquareMeters = dto.AreaSquareMeters,
            CalculatedAreaSquareMeters = dto.CalculatedAreaSquareMeters,
            LengthMeters = dto.LengthMeters,
            CalculatedLengthMeters = dto.CalculatedLengthMeters
        };
    }

    public static LocationOfInterestCreateDto? ToCreateDto(this LocationOfInterestModel? model)
    {
        if (model == null)
        {
            return null;
        }

        // The create DTO carries the shape as Boundary, while the update DTO names it Location.
        // Both wrap only the model's geometry in a new Feature, so the feature itself carries no
        // properties.
        return new LocationOfInterestCreateDto
        {
            Name = model.Name,
            Boundary = new Feature(model.Location.Geometry!),
            Color = model.Color,
            Notes = model.Notes,
            Reference = model.Reference,
            Type = model.Type ?? LocationOfInterestType.Unknown,
            AreaSquareMeters = model.AreaSquareMeters,
            CalculatedAreaSquareMeters = model.CalculatedAreaSquareMeters,
            LengthMeters = model.LengthMeters,
            CalculatedLengthMeters = model.CalculatedLengthMeters,
        };
    }

    public static LocationOfInterestUpdateDto? ToUpdateDto(this LocationOfInterestModel? model)
    {
        if (model == null)
        {
            return null;
        }

        return new LocationOfInterestUpdateDto
        {
            Name = model.Name,
            Location = new Feature(model.Location.Geometry!),
            Color = model.Color,
            Notes = model.Notes,
            Reference = model.Reference,
            Type = model.Type ?? LocationOfInterestType.Unknown,
            AreaSquareMeters = model.AreaSquareMeters,
            CalculatedAreaSquareMeters = model.CalculatedAreaSquareMeters,
            LengthMeters = model.LengthMeters,
            CalculatedLengthMeters = model.CalculatedLengthMeters,
        };
    }
}
