/*
 * Reads and saves one company's on/off setting for auto checkout with ETD; both calls are
 * asynchronous.
 */
using System.Threading.Tasks;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Components.Services.Companies;

public interface IAutoCheckoutWithEtdConfigService
{
    Task Save(long companyId, bool isEnabled);
    Task<GetAutoCheckoutWithEtdConfigDto> Get(long companyId);
}
