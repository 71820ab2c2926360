// Stand-in back end: properties, their groups, general info and emergency plans. A property belongs to the
// company that created it; other companies may be added as managing companies.
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Newtonsoft.Json.Linq;
using Portable.Dtos;
using Portable.Dtos.FarmContent;

namespace ApiServer;

public partial class Store
{
    public List<PropertyRecord> Properties { get; } = new();
    public List<PropertyGroupRecord> PropertyGroups { get; } = new();

    public PropertyRecord FindProperty(long? id) => Properties.FirstOrDefault(p => p.Id == id && !p.IsDeleted);

    /// <summary>The properties a company owns or manages.</summary>
    public IEnumerable<PropertyRecord> CompanyProperties(long companyId) =>
        Properties.Where(p => !p.IsDeleted && (p.OwningCompanyId == companyId || p.ManagingCompanyIds.Contains(companyId)));

    public PropertyRecord AddProperty(long companyId, string name, string address, string boundary, string timeZone, List<FarmType> types, long? groupId)
    {
        var property = new PropertyRecord
        {
            Id = NextId(), OwningCompanyId = companyId, Name = name?.Trim(), Address = address?.Trim(), Boundary = boundary,
            TimeZone = timeZone, PropertyTypes = types ?? new List<FarmType>(), GroupId = groupId
        };
        Properties.Add(property);
        return property;
    }

    /// <summary>Makes the company the property's owner, no longer one of its managing companies; its kiosk follows.</summary>
    public void SetPropertyOwner(PropertyRecord property, long companyId)
    {
        property.OwningCompanyId = companyId;
        property.ManagingCompanyIds.Remove(companyId);
        if (Kiosks.Find(k => k.PropertyId == property.Id) is { } kiosk)
        {
            kiosk.Setup.CompanyId = companyId;
        }
    }

    /// <summary>The properties set aside for the user to claim into a company.</summary>
    public IEnumerable<PropertyRecord> ClaimableProperties(UserRecord user) =>
        Properties.Where(p => !p.IsDeleted && p.ClaimableByUserId == user.Id);

    /// <summary>True when the user is a member of a company that owns or manages the property.</summary>
    public bool CanManageProperty(long userId, PropertyRecord property) =>
        property != null && (IsMember(userId, property.OwningCompanyId) || property.ManagingCompanyIds.Any(c => IsMember(userId, c)));

    /// <summary>The middle of the boundary's points, read from its GeoJSON text.</summary>
    public static LocationDto BoundaryCentre(string boundaryJson)
    {
        if (string.IsNullOrWhiteSpace(boundaryJson))
        {
            return null;
        }
        // A polygon's ring ends on its first point again; that point counts once.
        var points = JToken.Parse(boundaryJson).SelectTokens("$..coordinates").SelectMany(Positions).Distinct().ToList();
        return points.Count == 0 ? null : new LocationDto(points.Average(p => p.Lat), points.Average(p => p.Lng));
    }

    private static IEnumerable<(double Lat, double Lng)> Positions(JToken token)
    {
        if (token is JArray array && array.Count >= 2 && array[0].Type is JTokenType.Float or JTokenType.Integer)
        {
            // GeoJSON positions are longitude first.
            yield return ((double)array[1], (double)array[0]);
        }
        else if (token is JArray nested)
        {
            foreach (var position in nested.SelectMany(Positions))
            {
                yield return position;
            }
        }
    }
}

public class PropertyRecord
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public long OwningCompanyId { get; set; }
    public long? GroupId { get; set; }
    /// <summary>The boundary as the GeoJSON feature collection text the client sent.</summary>
    public string Boundary { get; set; }
    public string TimeZone { get; set; }
    public List<FarmType> PropertyTypes { get; set; } = new();
    public bool IsAlertingDisabled { get; set; }
    public string IndustryId { get; set; }
    public bool IsPublic { get; set; } = true;
    public bool IsDeleted { get; set; }
    public List<long> ManagingCompanyIds { get; set; } = new();
    public List<PropertyGeneralInfoDto> GeneralInfo { get; set; } = new();
    public EmergencyPlanDto EmergencyPlan { get; set; }
    /// <summary>Set while the property waits for this user to claim it into a company.</summary>
    public long? ClaimableByUserId { get; set; }
}

public class PropertyGroupRecord
{
    public long Id { get; set; }
    public long CompanyId { get; set; }
    public string Name { get; set; }
}
