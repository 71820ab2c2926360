/*
 * Holds the editable basic details of a property so an edit form can keep a working copy and tell
 * whether anything changed. Copy builds a new instance with new lists, a new location and centre,
 * a new image, and rebuilt general-info and company entries, while the group and geofence are
 * assigned as they are. IsEqual then compares that copy with another instance field by field.
 * Geometries gathers the geofence's shapes into one collection.
 */
using GeoJSON.Net.Geometry;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Models.Properties;

/// <summary>
/// Basic property info that can be edited
/// </summary>
public class PropertyInfoEditModel
{
    public PropertyGroupDto? PropertyGroup { get; set; }
    public PropertyLocationDto? PropertyLocation { get; set; }
    public ImageDto? PropertyImage { get; set; }
    public List<MonitoringCompanyDetailsDto> MonitoringCompanyDetails { get; set; } = [];
    public List<PropertyGeneralInfoDto> GeneralInfo { get; set; } = [];
    public List<FarmType> PropertyTypes { get; set; } = [];
    public bool IsAlertingDisabled { get; set; }
    public string? PropertyName { get; set; }
    public string? Address { get; set; }
    public string? IndustryId { get; set; }

    public GeometryCollection? Geometries
    {
        get
        {
            // Each feature's geometry goes through Flatten, and all the results are joined into
            // one list.
            var geometries = PropertyLocation?.GeoFence?.Features.SelectMany(f => f.Geometry.Flatten()).ToList();
            // Null stands for no location, no geofence or no shapes, so callers never get an empty
            // collection.
            return geometries == null || geometries.Count < 1
                ? null
                : new GeometryCollection(geometries);
        }
    }

    public bool IsEqual(PropertyInfoEditModel? other)
    {
        if (other == null)
        {
            return false;
        }

        // GeneralInfo and the location's radius and centre are not compared. Both list checks
        // depend on order, so types [A, B] against [B, A] count as different.
        return IsAlertingDisabled == other.IsAlertingDisabled &&
               PropertyName == other.PropertyName &&
               Address == other.Address &&
               PropertyTypes.SequenceEqual(other.PropertyTypes) &&
               PropertyGroup?.GroupId == other.PropertyGroup?.GroupId &&
               PropertyImage?.Uri == other.PropertyImage?.Uri &&
               PropertyLocation?.GeoFence == other.PropertyLocation?.GeoFence &&
               MonitoringCompanyDetails.SequenceEqual(other.MonitoringCompanyDetails, new MonitoringCompanyDetailsDtoEqualityComparer()) &&
               IndustryId == other.IndustryId;
    }

    public PropertyInfoEditModel Copy()
    {
        var copy = new PropertyInfoEditModel
        {
            PropertyGroup = PropertyGroup,
            IsAlertingDisabled = IsAlertingDisabled,
            PropertyName = PropertyName,
            Address = Address,
            PropertyTypes = PropertyTypes.ToList(),
            IndustryId = IndustryId,
            GeneralInfo = []
        };
        // Each general-info entry is rebuilt by CopyGeneralInfoDto, so edits to the copy's entries
        // leave the source entries unchanged.
        copy.GeneralInfo.AddRange(GeneralInfo.Select(CopyGeneralInfoDto));

        // If the source list is null, the copy keeps its empty default list.
        if (MonitoringCompanyDetails != null)
        {
            copy.MonitoringCompanyDetails = [];
            copy.MonitoringCompanyDetails.AddRange(
                MonitoringCompanyDetails.Select(CopyMonitoringCompanyDetailsDto));
        }


        if (PropertyLocation != null)
        {
            // Radius and centre coordinates go into new objects, and the GeoFence object is
            // assigned as it is.
            copy.PropertyLocation = new PropertyLocationDto
            {
                CircleRadius = PropertyLocation.CircleRadius,
                GeoFenceCentre = new Portable.Dtos.LocationDto
                {
                    Latitude = PropertyLocation.GeoFenceCentre.Latitude,
                    Longitude = PropertyLocation.GeoFenceCentre.Longitude
                },
                GeoFence = PropertyLocation.GeoFence
            };
        }

        if (PropertyImage != null)
        {
            copy.PropertyImage = new ImageDto
            {
                Id = PropertyImage.Id,
                Uri = PropertyImage.Uri,
                Sequence = PropertyImage.Sequence
            };
        }

        return copy;
    }

    private static PropertyGeneralInfoDto CopyGeneralInfoDto(PropertyGeneralInfoDto other)
    {
        // A null PropertyId reaches the constructor as 0.
        return new PropertyGeneralInfoDto(other.PropertyId.GetValueOrDefault())
        {
            Id = other.Id,
            Title = other.Title,
            Value = other.Value,
            IsCopyable = other.IsCopyable
        };
    }

    private static MonitoringCompanyDetailsDto CopyMonitoringCompanyDetailsDto(
        MonitoringCompanyDetailsDto other)
    {
        // Builds a new DTO from the five fields set here.
        return new MonitoringCompanyDetailsDto
        {
            CompanyId = other.CompanyId,
            Name = other.Name,
            IndustryIdName = other.IndustryIdName,
            IndustryIdValue = other.IndustryIdValue,
            IndustryIdShownToPropertyAdmins = other.IndustryIdShownToPropertyAdmins
        };
    }
}
