// Stand-in back end: a company's visited properties (Store.VisitedProperties.cs): the list, removing some, setting
// the company's contact for some, and adding one. An added property that matches a known one by name and address
// is that one (the answer says it already exists); otherwise it is a new private property that no company owns.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos.Properties;
using Portable.Dtos.Users;
using Portable.Dtos.VisitedProperties;

namespace ApiServer.Endpoints;

public static class VisitedPropertiesEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/companies/{companyId:long}/visited-properties", (HttpContext context, long companyId) =>
            PropertyEndpoints.WithCompany<VisitedPropertiesDto>(store, context, companyId, _ => Api.Ok(new VisitedPropertiesDto
            {
                VisitedProperties = store.VisitedProperties(companyId).OrderBy(x => x.Property.Name).Select(x => Visited(store, companyId, x.Property, x.LastVisit)).ToList()
            })));

        app.MapPost("api/companies/{companyId:long}/visited-properties/delete", async (HttpContext context, long companyId) =>
        {
            var propertyIds = await Api.Body<List<long>>(context.Request);
            return PropertyEndpoints.WithCompany<bool>(store, context, companyId, _ =>
            {
                var listed = store.VisitedProperties(companyId).Select(x => x.Property.Id).ToHashSet();
                if (propertyIds == null || propertyIds.Count == 0 || !propertyIds.All(listed.Contains))
                {
                    return Api.NotFound<bool>();
                }
                propertyIds.ForEach(id => store.VisitedPropertyRecord(companyId, id).RemovedUtc = DateTime.UtcNow);
                return Api.Ok(true);
            });
        });

        app.MapPut("api/companies/{companyId:long}/visited-properties/edit-properties-contact", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<EditContactDto>(context.Request);
            return PropertyEndpoints.WithCompany<bool>(store, context, companyId, _ =>
            {
                var listed = store.VisitedProperties(companyId).Select(x => x.Property.Id).ToHashSet();
                if (dto?.PropertyIds == null || dto.PropertyIds.Count == 0 || !dto.PropertyIds.All(listed.Contains))
                {
                    return Api.NotFound<bool>();
                }
                if (string.IsNullOrWhiteSpace(dto.Contact?.FirstName))
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                dto.PropertyIds.ForEach(id => store.VisitedPropertyRecord(companyId, id).CompanyContact = dto.Contact);
                return Api.Ok(true);
            });
        });

        app.MapPost("api/companies/{companyId:long}/visited-properties", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<CreatePrivatePropertyDto>(context.Request);
            return PropertyEndpoints.WithCompany<CreatePropertyResponseDto>(store, context, companyId, user =>
            {
                if (string.IsNullOrWhiteSpace(dto?.Name) || string.IsNullOrWhiteSpace(dto.Address))
                {
                    return Api.BadRequest<CreatePropertyResponseDto>(ErrorCode.PleaseSelectAnOption);
                }
                var existing = store.Properties.FirstOrDefault(p => !p.IsDeleted && Same(p.Name, dto.Name) && Same(p.Address, dto.Address));
                if (existing != null && (existing.OwningCompanyId == companyId || existing.ManagingCompanyIds.Contains(companyId)))
                {
                    return Api.BadRequest<CreatePropertyResponseDto>(ErrorCode.Forbidden);
                }
                var property = existing ?? store.AddProperty(0, dto.Name, dto.Address, dto.Boundary, dto.TimeZone, dto.PropertyTypes, null);
                var record = store.VisitedPropertyRecord(companyId, property.Id);
                if (existing == null)
                {
                    property.IsPublic = false;
                    property.IndustryId = dto.IndustryId;
                    record.PropertyContact = dto.Contact;
                }
                record.IsAdded = true;
                record.RemovedUtc = null;
                record.CompanyContact ??= Contact(user);
                return Api.Ok(new CreatePropertyResponseDto { PropertyId = property.Id, PropertyAlreadyExists = existing != null });
            });
        });
    }

    private static VisitedPropertyDto Visited(Store store, long companyId, PropertyRecord property, VisitRecord lastVisit)
    {
        var record = store.VisitedPropertyRecords.FirstOrDefault(r => r.CompanyId == companyId && r.PropertyId == property.Id);
        var ownerAdmin = store.Memberships.Where(m => m.CompanyId == property.OwningCompanyId && m.IsAdmin && m.Status == CompanyMembershipStatus.Active)
            .Select(m => store.FindUser(m.UserId)).FirstOrDefault(u => u != null);
        return new VisitedPropertyDto
        {
            PropertyId = property.Id,
            PropertyName = property.Name,
            PropertyAddress = property.Address,
            IsPublicProperty = property.IsPublic,
            PropertyContact = record?.PropertyContact ?? Contact(ownerAdmin),
            // Until the company sets its own contact, it is the member who last visited.
            CompanyContact = record?.CompanyContact ?? Contact(store.FindUser(lastVisit?.UserId)) ?? new ContactDto()
        };
    }

    private static ContactDto Contact(UserRecord user) => user == null ? null : new ContactDto
    {
        FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, PhoneNumber = user.PhoneNumber
    };

    private static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
}
