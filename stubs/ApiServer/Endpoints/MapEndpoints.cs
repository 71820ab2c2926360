// Stand-in back end: the maps' api: a property's locations of interest (its mapping tab), the location of an
// address and the boundary that holds a point (the boundary editor), answered from the store.
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
using Portable.Dtos.FarmContent;

namespace ApiServer.Endpoints;

public static class MapEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/locations-of-interest", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<List<LocationOfInterestDto>>(store, context, propertyId, (_, property) =>
                Api.Ok(store.PropertyLocationsOfInterest(property.Id).ToList())));

        app.MapGet("api/properties/{propertyId:long}/locations-of-interest/{locationId:long}", (HttpContext context, long propertyId, long locationId) =>
            PropertyEndpoints.WithProperty<LocationOfInterestDto>(store, context, propertyId, (_, property) =>
            {
                var location = store.PropertyLocationsOfInterest(property.Id).FirstOrDefault(l => l.Id == locationId);
                return location == null ? Api.NotFound<LocationOfInterestDto>() : Api.Ok(location);
            }));

        app.MapPost("api/properties/{propertyId:long}/locations-of-interest", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<LocationOfInterestCreateDto>(context.Request);
            return PropertyEndpoints.WithProperty<LocationOfInterestDto>(store, context, propertyId, (_, property) =>
            {
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<LocationOfInterestDto>(ErrorCode.PleaseSelectAnOption);
                }
                if (!Store.IsValidShape(dto.Boundary?.Geometry))
                {
                    return Api.BadRequest<LocationOfInterestDto>(ErrorCode.Unknown);
                }
                var location = new LocationOfInterestDto { Id = store.NextId(), PropertyId = property.Id };
                Apply(location, dto.Name, dto.Boundary, dto.Color, dto.Notes, dto.Reference, dto.Type,
                    dto.AreaSquareMeters, dto.CalculatedAreaSquareMeters, dto.LengthMeters, dto.CalculatedLengthMeters);
                store.LocationsOfInterest.Add(location);
                return Api.Ok(location);
            });
        });

        app.MapPost("api/properties/{propertyId:long}/locations-of-interest/{locationId:long}", async (HttpContext context, long propertyId, long locationId) =>
        {
            var dto = await Api.Body<LocationOfInterestUpdateDto>(context.Request);
            return PropertyEndpoints.WithProperty<LocationOfInterestDto>(store, context, propertyId, (_, property) =>
            {
                var location = store.PropertyLocationsOfInterest(property.Id).FirstOrDefault(l => l.Id == locationId);
                if (location == null)
                {
                    return Api.NotFound<LocationOfInterestDto>();
                }
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<LocationOfInterestDto>(ErrorCode.PleaseSelectAnOption);
                }
                if (!Store.IsValidShape(dto.Location?.Geometry))
                {
                    return Api.BadRequest<LocationOfInterestDto>(ErrorCode.Unknown);
                }
                Apply(location, dto.Name, dto.Location, dto.Color, dto.Notes, dto.Reference, dto.Type,
                    dto.AreaSquareMeters, dto.CalculatedAreaSquareMeters, dto.LengthMeters, dto.CalculatedLengthMeters);
                return Api.Ok(location);
            });
        });

        app.MapDelete("api/properties/{propertyId:long}/locations-of-interest/{locationId:long}", (HttpContext context, long propertyId, long locationId) =>
            PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (_, property) =>
                store.LocationsOfInterest.RemoveAll(l => l.PropertyId == property.Id && l.Id == locationId) == 0
                    ? Api.NotFound<bool>()
                    : Api.Ok(true)));

        app.MapGet("api/location", (HttpContext context, string address) =>
        {
            lock (store.Lock)
            {
                if (store.FindUser(context.UserId()) == null)
                {
                    return Api.Fail<LocationDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                return Api.Ok(store.LocationOfAddress(address));
            }
        });

        app.MapGet("api/linz/boundary", (HttpContext context, double lat, double lng) =>
        {
            lock (store.Lock)
            {
                if (store.FindUser(context.UserId()) == null)
                {
                    return Api.Fail<FeatureCollection>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                return Api.Ok(new FeatureCollection(store.BoundariesAt(lat, lng)));
            }
        });
    }

    public static void Apply(LocationOfInterestDto location, string name, Feature shape, string color, string notes,
        string reference, BriroBex.Portable.Common.DataEnums.LocationOfInterestType type, float? area, float? calculatedArea,
        float? length, float? calculatedLength)
    {
        location.Name = name.Trim();
        location.Location = shape;
        location.Color = color;
        location.Notes = notes;
        location.Reference = reference;
        location.Type = type;
        location.AreaSquareMeters = area;
        location.CalculatedAreaSquareMeters = calculatedArea;
        location.LengthMeters = length;
        location.CalculatedLengthMeters = calculatedLength;
    }
}
