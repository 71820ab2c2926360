/*
 * Looks up a location from an address with optional coordinates; the result may be null.
 */
using Portable.Dtos;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface ILocationService
{
    Task<LocationDto?> GetLocationFromAddress(string address, double? latitude, double? longitude);
}
