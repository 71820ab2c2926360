using System.Globalization;
using BriroBex.Portable.Common.Models;
using Portable.Dtos.MonitoredProperties;


namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class SuggestedMonitoredPropertyCsvRowExtensions
{
    /// <summary>
    /// A latitude or longitude that is blank or fails to parse becomes null rather than zero, so a
    /// bad cell is never read as a real coordinate. Parsing follows the invariant number format.
    /// </summary>
    public static SuggestedMonitoredPropertyDto ToDto(this SuggestedMonitoredPropertyCsvRow csvRow)
    {
        bool isLatitude = double.TryParse(csvRow.Latitude, CultureInfo.InvariantCulture, out var latitude);
        bool isLongitude = double.TryParse(csvRow.Longitude, CultureInfo.InvariantCulture, out var longitude);
        return new SuggestedMonitoredPropertyDto
        {
            Email = csvRow.Email,
            Phone = csvRow.Phone,
            Address = csvRow.Address,
            IndustryId = csvRow.IndustryId,
            Latitude = isLatitude ? latitude : null,
            Longitude = isLongitude ? longitude : null,
            PropertyName = csvRow.PropertyName
        };
    }
}
