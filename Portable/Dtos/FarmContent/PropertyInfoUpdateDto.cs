/*
 * Carries the editable fields of a property and implements IIntersectingPropertiesDto. The full
 * constructor fills name, address, alerting flag, types, group, location and time zone.
 * IndustryId, MonitoringCompanyDetails and ImageBytes are left for the caller to set through their
 * properties afterwards.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Properties;

namespace Portable.Dtos.FarmContent;

public class PropertyInfoUpdateDto : IIntersectingPropertiesDto
{
    public PropertyInfoUpdateDto()
    {
    }

    /// <summary>
    /// Stores the given list and location by reference, so later changes the caller makes to them
    /// show up here.
    /// </summary>
    public PropertyInfoUpdateDto(string name, string address, bool isAlertingDisabled, List<FarmType> propertyTypes,
        long? propertyGroupId, PropertyLocationDto location, string timeZone)
    {
        Name = name;
        Address = address;
        IsAlertingDisabled = isAlertingDisabled;
        PropertyTypes = propertyTypes;
        PropertyGroupId = propertyGroupId;
        Location = location;
        TimeZone = timeZone;
    }

    public string Name { get; set; }
    public string Address { get; set; }
    public bool IsAlertingDisabled { get; set; }
    public List<FarmType> PropertyTypes { get; set; }
    public long? PropertyGroupId { get; set; }
    public PropertyLocationDto Location { get; set; }
    public string TimeZone { get; set; }
    public string IndustryId { get; set; }
    public List<MonitoringCompanyDetailsDto> MonitoringCompanyDetails { get; set; }
    /// <summary>
    /// Raw image content, where PropertyInfoDto carries only an ImageUri link.
    /// </summary>
    public byte[] ImageBytes { get; set; }
}
