using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface ICountryService
{
    Task<List<CountryDto>> GetCountries();

    Task<IpLookupResult> GetUserIpInfo();

    Task<CountryDto?> GetCurrentCountry();
}
