/*
 * An IP lookup's country with numeric latitude and longitude.
 */
namespace Brirobex.WebBlazor.Components.Models;

public record IpLookupResult(string Country, double Latitude, double Longitude);
