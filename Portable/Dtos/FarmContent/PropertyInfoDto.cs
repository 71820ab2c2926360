/*
 * Carries a property's summary: name, address, industry id, types, the chosen group and the groups
 * to pick from, monitoring company details, general info, image link, owning company and
 * permission flags.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.FarmContent;

public class PropertyInfoDto
{
    public long PropertyId { get; set; }
    public string PropertyName { get; set; }
    public string Address { get; set; }
    public string IndustryId { get; set; }
    public bool IsAlertingDisabled { get; set; }
    /// <summary>
    /// Starts as an empty list, unlike PropertyGroups, MonitoringCompanyDetails and GeneralInfo,
    /// which stay null until set.
    /// </summary>
    public List<FarmType> PropertyTypes { get; set; } = new();
    public long? PropertyGroupId { get; set; }
    public List<PropertyGroupDto> PropertyGroups { get; set; }
    public List<MonitoringCompanyDetailsDto> MonitoringCompanyDetails { get; set; }
    public List<PropertyGeneralInfoDto> GeneralInfo { get; set; }
    public string ImageUri { get; set; }
    public long OwningCompanyId { get; set; }
    public bool CanDelete { get; set; }
    public bool CanManagePropertyGroup { get; set; }
    public bool IsPublicProperty { get; set; }
}
