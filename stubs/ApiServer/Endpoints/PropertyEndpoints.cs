// Stand-in back end: managed properties, creating, editing and deleting a property, its boundary, general info,
// managing companies, the industry ids of the monitoring (OSI) companies, the property search, emergency plan,
// property groups and claimable properties.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace ApiServer.Endpoints;

public static class PropertyEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        // The system pages list each property once for its owner and once for each managing company.
        store.SystemProperties = () => store.Properties.Where(p => !p.IsDeleted).SelectMany(p =>
        {
            var centre = Store.BoundaryCentre(p.Boundary);
            return new[] { (p.OwningCompanyId, CompanyFarmConnectionType.Owner) }.Concat(p.ManagingCompanyIds.Select(c => (c, CompanyFarmConnectionType.Linked)))
                .Select(c => new SystemPropertyRow
                {
                    PropertyId = p.Id, Name = p.Name, Address = p.Address, CompanyId = c.Item1, ConnectionType = c.Item2,
                    Latitude = centre?.Latitude, Longitude = centre?.Longitude
                });
        }).ToList();

        app.MapGet("api/companies/{companyId:long}/properties", (HttpContext context, long companyId) => WithCompany<List<PropertyCardDto>>(store, context, companyId, _ =>
            Api.Ok(store.CompanyProperties(companyId).OrderBy(p => p.Name).Select(p => Card(store, p)).ToList())));

        app.MapGet("api/companies/{companyId:long}/properties/names", (HttpContext context, long companyId) => WithCompany<List<PropertyNameDto>>(store, context, companyId, _ =>
            Api.Ok(store.CompanyProperties(companyId).OrderBy(p => p.Name).Select(p => new PropertyNameDto { Id = p.Id, Name = p.Name }).ToList())));

        app.MapPost("api/properties", async (HttpContext context) =>
        {
            var dto = await Api.Body<CreatePropertyDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<CreatePropertyResponseDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                var company = store.FindCompany(user.ActiveCompanyId);
                if (company == null || !store.IsMember(user.Id, company.Id))
                {
                    return Api.Fail<CreatePropertyResponseDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name) || string.IsNullOrWhiteSpace(dto.Address))
                {
                    return Api.BadRequest<CreatePropertyResponseDto>(ErrorCode.PleaseSelectAnOption);
                }
                var property = store.AddProperty(company.Id, dto.Name, dto.Address, dto.Boundary, dto.TimeZone, dto.PropertyTypes, GroupOf(store, company.Id, dto.PropertyGroupId));
                return Api.Ok(new CreatePropertyResponseDto { PropertyId = property.Id });
            }
        });

        app.MapGet("api/properties/time-zone", (double lat, double lng) =>
        {
            // Without a time-zone map, the zone is the whole-hour offset of the longitude.
            var hours = (int)Math.Round(lng / 15d);
            return Api.Ok(hours == 0 ? "Etc/GMT" : $"Etc/GMT{(hours > 0 ? "-" : "+")}{Math.Abs(hours)}");
        });

        app.MapGet("api/properties/{propertyId:long}/summary", (HttpContext context, long propertyId, long? companyId) => WithProperty<PropertySummaryDto>(store, context, propertyId, (user, property) =>
        {
            var cid = companyId ?? user.ActiveCompanyId ?? property.OwningCompanyId;
            var group = store.PropertyGroups.FirstOrDefault(g => g.Id == property.GroupId);
            return Api.Ok(new PropertySummaryDto
            {
                Id = property.Id,
                Name = property.Name,
                CompanyId = cid,
                OwningCompanyId = property.OwningCompanyId,
                CompanyConnectionType = cid == property.OwningCompanyId ? CompanyFarmConnectionType.Owner : CompanyFarmConnectionType.Linked,
                Features = store.PropertyFeatures(property),
                PropertyGroup = group == null ? null : new PropertyGroupDto { GroupId = group.Id, GroupName = group.Name },
                NumberOfNewRisks = Card(store, property).NumNewRisks,
                NumberOfNewIncidents = Card(store, property).NumNewIncidents,
            });
        }));

        app.MapGet("api/properties/{propertyId:long}/text", (HttpContext context, long propertyId) => WithProperty<PropertyTextDto>(store, context, propertyId, (_, property) => Api.Ok(Text(store, property))));

        app.MapGet("api/properties/search", (HttpContext context, string searchText, int maxItems, bool includeTimeZone) =>
        {
            lock (store.Lock)
            {
                if (store.FindUser(context.UserId()) == null)
                {
                    return Api.Fail<List<PropertyTextDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                return Api.Ok(Search(store, searchText, maxItems, includeTimeZone));
            }
        });

        app.MapGet("api/properties/{propertyId:long}/boundary", (HttpContext context, long propertyId) => WithProperty<PropertyLocationDto>(store, context, propertyId, (_, property) => Api.Ok(Location(property))));

        app.MapGet("api/companies/{companyId:long}/properties/{propertyId:long}", (HttpContext context, long companyId, long propertyId) => WithProperty<PropertyInfoDto>(store, context, propertyId, (user, property) =>
        {
            var isOwner = store.IsMember(user.Id, property.OwningCompanyId);
            return Api.Ok(new PropertyInfoDto
            {
                PropertyId = property.Id,
                PropertyName = property.Name,
                Address = property.Address,
                IndustryId = property.IndustryId,
                IsAlertingDisabled = property.IsAlertingDisabled,
                PropertyTypes = property.PropertyTypes.ToList(),
                PropertyGroupId = property.GroupId,
                PropertyGroups = Groups(store, companyId),
                MonitoringCompanyDetails = MonitoringCompanyDetails(store, property),
                GeneralInfo = property.GeneralInfo.ToList(),
                OwningCompanyId = property.OwningCompanyId,
                CanDelete = isOwner && store.IsCompanyAdmin(user.Id, property.OwningCompanyId),
                CanManagePropertyGroup = store.IsCompanyAdmin(user.Id, companyId),
                IsPublicProperty = property.IsPublic,
            });
        }));

        app.MapPut("api/companies/{companyId:long}/properties/{propertyId:long}", async (HttpContext context, long companyId, long propertyId) =>
        {
            var dto = await Api.Body<PropertyInfoUpdateDto>(context.Request);
            return WithProperty<PropertyInfoUpdateDto>(store, context, propertyId, (_, property) =>
            {
                if (string.IsNullOrWhiteSpace(dto?.Name) || string.IsNullOrWhiteSpace(dto.Address))
                {
                    return Api.BadRequest<PropertyInfoUpdateDto>(ErrorCode.PleaseSelectAnOption);
                }
                property.Name = dto.Name.Trim();
                property.Address = dto.Address.Trim();
                property.IsAlertingDisabled = dto.IsAlertingDisabled;
                property.PropertyTypes = dto.PropertyTypes ?? new List<FarmType>();
                property.GroupId = GroupOf(store, companyId, dto.PropertyGroupId);
                property.TimeZone = dto.TimeZone ?? property.TimeZone;
                property.IndustryId = dto.IndustryId;
                // The industry ids sent back for the companies monitoring the property; a blank one is removed.
                var monitoringCompanyIds = MonitoringCompanyDetails(store, property).Select(m => m.CompanyId).ToList();
                foreach (var sent in (dto.MonitoringCompanyDetails ?? new List<MonitoringCompanyDetailsDto>())
                             .Where(d => monitoringCompanyIds.Contains(d.CompanyId)))
                {
                    if (string.IsNullOrWhiteSpace(sent.IndustryIdValue))
                    {
                        store.PropertyIndustryIds.Remove((sent.CompanyId.Value, property.Id));
                    }
                    else
                    {
                        store.PropertyIndustryIds[(sent.CompanyId.Value, property.Id)] = sent.IndustryIdValue.Trim();
                    }
                }
                if (dto.Location?.GeoFence != null)
                {
                    property.Boundary = JsonConvert.SerializeObject(dto.Location.GeoFence);
                }
                return Api.Ok(dto);
            });
        });

        app.MapDelete("api/properties/{propertyId:long}", (HttpContext context, long propertyId) => WithProperty<bool>(store, context, propertyId, (user, property) =>
        {
            if (!store.IsCompanyAdmin(user.Id, property.OwningCompanyId))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            property.IsDeleted = true;
            return Api.Ok(true);
        }));

        app.MapPost("api/properties/{propertyId:long}/general-info", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<PropertyGeneralInfoUpdateDto>(context.Request);
            return WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                foreach (var info in dto?.ToAdd ?? new List<PropertyGeneralInfoDto>())
                {
                    if (!string.IsNullOrWhiteSpace(info.Title) || !string.IsNullOrWhiteSpace(info.Value))
                    {
                        property.GeneralInfo.Add(new PropertyGeneralInfoDto { Id = store.NextId(), PropertyId = property.Id, Title = info.Title, Value = info.Value, IsCopyable = info.IsCopyable });
                    }
                }
                return Api.Ok(true);
            });
        });

        app.MapPut("api/properties/{propertyId:long}/general-info", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<PropertyGeneralInfoUpdateDto>(context.Request);
            return WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                foreach (var info in dto?.ToUpdate ?? new List<PropertyGeneralInfoDto>())
                {
                    var stored = property.GeneralInfo.FirstOrDefault(g => g.Id == info.Id);
                    if (stored != null)
                    {
                        stored.Title = info.Title;
                        stored.Value = info.Value;
                        stored.IsCopyable = info.IsCopyable;
                    }
                }
                return Api.Ok(true);
            });
        });

        app.MapDelete("api/properties/{propertyId:long}/general-info/{generalInfoId:long}", (HttpContext context, long propertyId, long generalInfoId) => WithProperty<bool>(store, context, propertyId, (_, property) =>
            Api.Ok(property.GeneralInfo.RemoveAll(g => g.Id == generalInfoId) > 0)));

        app.MapGet("api/properties/{propertyId:long}/managing-companies", (HttpContext context, long propertyId) => WithProperty<List<CompanyNameDto>>(store, context, propertyId, (_, property) =>
            Api.Ok(property.ManagingCompanyIds.Select(id => store.FindCompany(id)).Where(c => c != null).Select(c => new CompanyNameDto { Id = c.Id, Name = c.Name }).ToList())));

        app.MapPost("api/properties/{propertyId:long}/managing-companies/{companyId:long}", (HttpContext context, long propertyId, long companyId) => WithProperty<long>(store, context, propertyId, (_, property) =>
        {
            if (store.FindCompany(companyId) == null)
            {
                return Api.NotFound<long>();
            }
            if (companyId != property.OwningCompanyId && !property.ManagingCompanyIds.Contains(companyId))
            {
                property.ManagingCompanyIds.Add(companyId);
            }
            return Api.Ok(companyId);
        }));

        app.MapDelete("api/properties/{propertyId:long}/managing-companies/{companyId:long}", (HttpContext context, long propertyId, long companyId) => WithProperty<bool>(store, context, propertyId, (_, property) =>
            Api.Ok(property.ManagingCompanyIds.Remove(companyId))));

        app.MapGet("api/properties/{propertyId:long}/emergency-plan", (HttpContext context, long propertyId) => WithProperty<EmergencyPlanDto>(store, context, propertyId, (_, property) =>
            Api.Ok(property.EmergencyPlan ?? new EmergencyPlanDto())));

        app.MapPost("api/properties/{propertyId:long}/emergency-plan", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<EmergencyPlanDto>(context.Request);
            return WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                if (!store.PropertyFeatures(property).IsEmergencyPlanFeatureEnabled)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (dto?.NewFileData != null)
                {
                    dto.FileId = store.NextId().ToString();
                    dto.NewFileData = null;
                }
                property.EmergencyPlan = dto;
                return Api.Ok(true);
            });
        });

        app.MapGet("api/companies/{companyId:long}/property-groups", (HttpContext context, long companyId) => WithCompany<List<PropertyGroupDto>>(store, context, companyId, _ =>
            Api.Ok(Groups(store, companyId))));

        app.MapPost("api/companies/{companyId:long}/property-groups", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<PropertyGroupUpsertDto>(context.Request);
            return WithCompany<long>(store, context, companyId, user =>
            {
                if (!store.IsCompanyAdmin(user.Id, companyId))
                {
                    return Api.Fail<long>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
                }
                if (string.IsNullOrWhiteSpace(dto?.GroupName))
                {
                    return Api.BadRequest<long>(ErrorCode.PleaseSelectAnOption);
                }
                var group = new PropertyGroupRecord { Id = store.NextId(), CompanyId = companyId, Name = dto.GroupName.Trim() };
                store.PropertyGroups.Add(group);
                return Api.Ok(group.Id);
            });
        });

        app.MapGet("api/companies/{companyId:long}/property-groups/{groupId:long}", (HttpContext context, long companyId, long groupId) => WithCompany<PropertyGroupWithPropertiesDto>(store, context, companyId, _ =>
        {
            var group = store.PropertyGroups.FirstOrDefault(g => g.Id == groupId && g.CompanyId == companyId);
            return group == null
                ? Api.NotFound<PropertyGroupWithPropertiesDto>()
                : Api.Ok(new PropertyGroupWithPropertiesDto
                {
                    Group = new PropertyGroupDto { GroupId = group.Id, GroupName = group.Name },
                    Properties = store.CompanyProperties(companyId).Where(p => p.GroupId == group.Id).OrderBy(p => p.Name).Select(p => Card(store, p)).ToList()
                });
        }));

        app.MapPut("api/companies/{companyId:long}/property-groups/{groupId:long}", async (HttpContext context, long companyId, long groupId) =>
        {
            var dto = await Api.Body<PropertyGroupUpsertDto>(context.Request);
            return WithCompany<PropertyGroupDto>(store, context, companyId, user =>
            {
                var group = store.PropertyGroups.FirstOrDefault(g => g.Id == groupId && g.CompanyId == companyId);
                if (group == null)
                {
                    return Api.NotFound<PropertyGroupDto>();
                }
                if (!store.IsCompanyAdmin(user.Id, companyId))
                {
                    return Api.Fail<PropertyGroupDto>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
                }
                if (string.IsNullOrWhiteSpace(dto?.GroupName))
                {
                    return Api.BadRequest<PropertyGroupDto>(ErrorCode.PleaseSelectAnOption);
                }
                group.Name = dto.GroupName.Trim();
                return Api.Ok(new PropertyGroupDto { GroupId = group.Id, GroupName = group.Name });
            });
        });

        app.MapDelete("api/companies/{companyId:long}/property-groups/{groupId:long}", (HttpContext context, long companyId, long groupId) => WithCompany<bool>(store, context, companyId, user =>
        {
            if (!store.IsCompanyAdmin(user.Id, companyId) || store.PropertyGroups.RemoveAll(g => g.Id == groupId && g.CompanyId == companyId) == 0)
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            // The group's properties fall back to no group.
            foreach (var property in store.Properties.Where(p => p.GroupId == groupId))
            {
                property.GroupId = null;
            }
            return Api.Ok(true);
        }));

        // Claimable properties are those offered to a user: a deleted company's properties go to its former admin (Store.AccountSetup.cs).
        app.MapGet("api/claimable-properties", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return user == null
                    ? Api.Fail<List<UnclaimedUserPropertyDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized)
                    : Api.Ok(store.ClaimableProperties(user).Select(p => new UnclaimedUserPropertyDto { Id = p.Id, Name = p.Name, Address = p.Address }).ToList());
            }
        });

        app.MapGet("api/claimable-properties/any", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return Api.Ok(user != null && store.ClaimableProperties(user).Any());
            }
        });

        app.MapPost("api/claimable-properties/claim", async (HttpContext context) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var company = store.FindCompany(user?.ActiveCompanyId);
                if (user == null || company == null)
                {
                    return Api.Fail<NoContentResponse>(StatusCodes.Status403Forbidden, ErrorCode.StartTrialFailedNoActiveCompany);
                }
                foreach (var property in store.ClaimableProperties(user).Where(p => ids.Contains(p.Id)).ToList())
                {
                    store.SetPropertyOwner(property, company.Id);
                    property.ClaimableByUserId = null;
                }
                return Api.Ok(new NoContentResponse());
            }
        });
    }

    /// <summary>Runs the handler under the store lock when the caller is a member of the company.</summary>
    public static IResult WithCompany<T>(Store store, HttpContext context, long companyId, Func<UserRecord, IResult> handler)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            if (user == null)
            {
                return Api.Fail<T>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
            }
            if (store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId))
            {
                return Api.Fail<T>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return handler(user);
        }
    }

    /// <summary>Runs the handler under the store lock when the property exists and the caller's companies manage it.</summary>
    public static IResult WithProperty<T>(Store store, HttpContext context, long propertyId, Func<UserRecord, PropertyRecord, IResult> handler)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            if (user == null)
            {
                return Api.Fail<T>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
            }
            var property = store.FindProperty(propertyId);
            if (property == null)
            {
                return Api.Fail<T>(StatusCodes.Status404NotFound, ErrorCode.PropertyNotFound);
            }
            if (!store.CanManageProperty(user.Id, property))
            {
                return Api.Fail<T>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return handler(user, property);
        }
    }

    private static long? GroupOf(Store store, long companyId, long? groupId) =>
        store.PropertyGroups.Any(g => g.Id == groupId && g.CompanyId == companyId) ? groupId : null;

    private static List<PropertyGroupDto> Groups(Store store, long companyId) =>
        store.PropertyGroups.Where(g => g.CompanyId == companyId).OrderBy(g => g.Name)
            .Select(g => new PropertyGroupDto { GroupId = g.Id, GroupName = g.Name }).ToList();

    public static PropertyCardDto Card(Store store, PropertyRecord property) => new()
    {
        Id = property.Id,
        Name = property.Name,
        Address = property.Address,
        OwningCompanyId = property.OwningCompanyId,
        GroupId = property.GroupId,
        NumNewRisks = store.NewRiskCount(property.Id),
        NumNewIncidents = store.NewIncidentCount(property.Id),
    };

    public static PropertyTextDto Text(Store store, PropertyRecord property) => new()
    {
        Id = property.Id,
        Name = property.Name,
        Address = property.Address,
        TimeZone = property.TimeZone,
        IsPublic = property.IsPublic,
        PropertyManagerUserIds = store.Memberships.Where(m => m.CompanyId == property.OwningCompanyId && m.Status == CompanyMembershipStatus.Active && m.IsAdmin)
            .Select(m => m.UserId).ToList(),
    };

    /// <summary>The public properties whose name or address holds the text, by name (the property search and the kiosk's).</summary>
    internal static List<PropertyTextDto> Search(Store store, string searchText, int maxItems, bool includeTimeZone)
    {
        var text = searchText?.Trim() ?? "";
        return store.Properties.Where(p => !p.IsDeleted && p.IsPublic &&
                ((p.Name ?? "").Contains(text, StringComparison.OrdinalIgnoreCase) || (p.Address ?? "").Contains(text, StringComparison.OrdinalIgnoreCase)))
            .OrderBy(p => p.Name).Take(maxItems).Select(p =>
            {
                var dto = Text(store, p);
                dto.TimeZone = includeTimeZone ? p.TimeZone : null;
                return dto;
            }).ToList();
    }

    /// <summary>
    /// The OSI companies monitoring the property, each with its industry id's name and whether property admins see it
    /// (from the company's biosecurity settings) and the industry id it has for the property.
    /// </summary>
    private static List<MonitoringCompanyDetailsDto> MonitoringCompanyDetails(Store store, PropertyRecord property) =>
        store.OsiCompanies().Where(c => store.OsiMonitoredPropertyIds.GetValueOrDefault(c.Id)?.Contains(property.Id) == true).OrderBy(c => c.Name)
            .Select(c => new MonitoringCompanyDetailsDto
            {
                CompanyId = c.Id,
                Name = c.Name,
                IndustryIdName = store.OsiDetails.GetValueOrDefault(c.Id)?.AppOsiDetailsDto?.IndustryId,
                IndustryIdShownToPropertyAdmins = store.OsiDetails.GetValueOrDefault(c.Id)?.IndustryIdShownToPropertyAdmins == true,
                IndustryIdValue = store.PropertyIndustryIds.GetValueOrDefault((c.Id, property.Id)),
            }).ToList();

    internal static PropertyLocationDto Location(PropertyRecord property) => string.IsNullOrWhiteSpace(property.Boundary)
        ? null
        : new PropertyLocationDto
        {
            GeoFence = JsonConvert.DeserializeObject<FeatureCollection>(property.Boundary),
            GeoFenceCentre = Store.BoundaryCentre(property.Boundary),
        };
}
