/*
 * Assembles the property edit model from the info DTO plus the separately loaded location, group
 * and image DTOs, which are stored on the model as passed in.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PropertyInfoDtoExtensions
{
    public static PropertyInfoEditModel ToModel(this PropertyInfoDto dto, PropertyLocationDto location,
        PropertyGroupDto group, ImageDto image)
    {
        return new PropertyInfoEditModel
        {
            Address = dto.Address,
            PropertyName = dto.PropertyName,
            PropertyTypes = dto.PropertyTypes.ToList(),
            IsAlertingDisabled = dto.IsAlertingDisabled,
            MonitoringCompanyDetails = dto.MonitoringCompanyDetails,
            PropertyLocation = location,
            PropertyGroup = group,
            PropertyImage = image,
            GeneralInfo = dto.GeneralInfo,
            IndustryId = dto.IndustryId,
        };
    }
}
