// Stand-in back end: the system administrators' data management tools: importing a location of interest and deleting
// a property's, its kiosk and check-in links, a QR code of any address, taking a property out of its group, formatting
// stored phone numbers, encrypting text, device look-ups, the back-end jobs (written to the log) and the Chargebee sync
// (billing stays unpaid).
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Portable.Dtos.FarmContent;
using Portable.Dtos.SystemMaintenance;
using QRCoder;

namespace ApiServer.Endpoints;

public static class DataManagementToolsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        // The imported collection becomes one location of interest, its shapes together as the mapping tab saves them.
        app.MapPost("api/system-maintenance/location-of-interests", async (HttpContext context) =>
        {
            var dto = await Api.Body<LocationOfInterestDto>(context.Request);
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<long>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var property = store.FindProperty(dto?.PropertyId);
                if (property == null)
                {
                    return Api.Fail<long>(StatusCodes.Status404NotFound, ErrorCode.PropertyNotFound);
                }
                var features = dto.LocationToImport?.Features ?? new List<Feature>();
                var shape = new Feature(new GeometryCollection(features.Select(f => f.Geometry)));
                if (!Store.IsValidShape(shape.Geometry))
                {
                    return Api.BadRequest<long>(ErrorCode.Unknown);
                }
                var location = new LocationOfInterestDto { Id = store.NextId(), PropertyId = property.Id };
                // No name typed: the file's, else the location's number.
                var name = !string.IsNullOrWhiteSpace(dto.Name) ? dto.Name
                    : features.Select(f => f.Properties?.TryGetValue("name", out var file) == true ? file?.ToString() : null).FirstOrDefault(n => !string.IsNullOrWhiteSpace(n))
                    ?? location.Id.ToString();
                MapEndpoints.Apply(location, name, shape, dto.Color, dto.Notes, dto.Reference, dto.Type, null, null, null, null);
                store.LocationsOfInterest.Add(location);
                return Api.Ok(location.Id);
            }
        });

        app.MapDelete("api/system-maintenance/properties/{propertyId:long}/location-of-interests", (HttpContext context, long propertyId) =>
            WithProperty(store, context, propertyId, property =>
            {
                store.LocationsOfInterest.RemoveAll(l => l.PropertyId == property.Id);
                return true;
            }));

        app.MapGet("api/system-maintenance/kiosk-url/{propertyId:long}", (HttpContext context, long propertyId) =>
            WithProperty(store, context, propertyId, property =>
                KioskSettingsEndpoints.Settings(store, KioskSettingsEndpoints.Kiosk(store, property)).KioskUrl));

        app.MapGet("api/system-maintenance/check-in-link-url/{propertyId:long}", (HttpContext context, long propertyId) =>
            WithProperty(store, context, propertyId, property =>
                KioskSettingsEndpoints.CheckInLink(context, KioskSettingsEndpoints.Kiosk(store, property))));

        // Drawn as the property's check-in QR code is.
        app.MapPost("api/system-maintenance/generate-qr-code", async (HttpContext context) =>
        {
            var dto = await Api.Body<QrCodeDto>(context.Request);
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<byte[]>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
            }
            if (string.IsNullOrWhiteSpace(dto?.Url))
            {
                return Api.BadRequest<byte[]>(ErrorCode.PleaseSelectAnOption);
            }
            return Api.Ok(PngByteQRCodeHelper.GetQRCode(dto.Url, QRCodeGenerator.ECCLevel.Q, 20));
        });

        app.MapDelete("api/system-maintenance/properties/{propertyId:long}/group", (HttpContext context, long propertyId) =>
            WithProperty(store, context, propertyId, property =>
            {
                property.GroupId = null;
                return true;
            }));

        // A bound left empty or 0 leaves that end of the range open.
        app.MapPost("api/system-maintenance/format-phone-numbers/{startId?}/{endId?}", (HttpContext context, long? startId, long? endId, ILogger<Store> log) =>
        {
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var users = store.Users.Where(u => !string.IsNullOrWhiteSpace(u.PhoneNumber)
                    && (startId is null or 0 || u.Id >= startId) && (endId is null or 0 || u.Id <= endId)).ToList();
                foreach (var user in users)
                {
                    user.PhoneNumber = PhoneUtils.FormatPhoneNumber(PhoneUtils.GetCountryCodeFromPhoneNumber(user.PhoneNumber),
                        PhoneUtils.GetNationalNumberFromPhoneNumber(user.PhoneNumber));
                }
                log.LogInformation("Phone numbers formatted for users {UserIds}", string.Join(", ", users.Select(u => u.Id)));
                return Api.Ok(true);
            }
        });

        app.MapPost("api/system-maintenance/encrypt", async (HttpContext context, IDataProtectionProvider protection) =>
        {
            var text = await Api.Body<string>(context.Request);
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<string>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
            }
            return string.IsNullOrEmpty(text)
                ? Api.BadRequest<string>(ErrorCode.PleaseSelectAnOption)
                : Api.Ok(protection.CreateProtector("SystemMaintenance.Encrypt").Protect(text));
        });

        // Devices are registered by the phone app, which is not here: the store holds none, so none is found.
        app.MapGet("api/system-maintenance/devices/users/{userId:long}", (HttpContext context, long userId) =>
            SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin)
                ? Api.NotFound<string>()
                : Api.Fail<string>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden));

        app.MapPost("api/system-maintenance/devices", (HttpContext context) =>
            SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin)
                ? Api.NotFound<string>()
                : Api.Fail<string>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden));

        // The background jobs are not run here: the properties they would work on are written to the log.
        app.MapPost("api/system-maintenance/recalculate-property-circles", async (HttpContext context, ILogger<Store> log) =>
        {
            var csv = await Api.Body<string>(context.Request) ?? "";
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var properties = csv.Split(',').Select(id => long.TryParse(id.Trim(), out var value) ? store.FindProperty(value) : null)
                    .Where(p => p != null).Distinct().ToList();
                log.LogInformation("Property circles recalculation queued for properties {PropertyIds}", string.Join(", ", properties.Select(p => p.Id)));
                return Api.Ok(properties.Count > 0);
            }
        });

        app.MapGet("api/system-maintenance/update-properties-mobile-significant", (HttpContext context, ILogger<Store> log) =>
        {
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var properties = store.Properties.Where(p => !p.IsDeleted).Select(p => p.Id).ToList();
                log.LogInformation("Properties mobile significant update queued for properties {PropertyIds}", string.Join(", ", properties));
                return Api.Ok(true);
            }
        });

        // Billing stays unpaid: Chargebee holds no paid plan for any company, so syncing changes none.
        app.MapPost("api/system-maintenance/sync-chargebee-subs-to-companies", async (HttpContext context, ILogger<Store> log) =>
        {
            var dto = await Api.Body<CompaniesSubscriptionSyncDto>(context.Request);
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var companies = store.Companies.Where(c => !c.IsDeleted && (dto?.IsSyncAllCompanies == true || dto?.CompanyIds?.Contains(c.Id) == true)).ToList();
                log.LogInformation("Chargebee subscriptions synced for companies {CompanyIds}: no paid plan", string.Join(", ", companies.Select(c => c.Id)));
                return Api.Ok(companies.Count > 0);
            }
        });
    }

    /// <summary>Answers with what the tool makes of the property, for a system admin and a property that exists.</summary>
    private static IResult WithProperty<T>(Store store, HttpContext context, long propertyId, Func<PropertyRecord, T> answer)
    {
        lock (store.Lock)
        {
            if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
            {
                return Api.Fail<T>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            var property = store.FindProperty(propertyId);
            return property == null ? Api.Fail<T>(StatusCodes.Status404NotFound, ErrorCode.PropertyNotFound) : Api.Ok(answer(property));
        }
    }
}
