/*
 * Company property subscription calls: checkout, subscription updates, subscription info, a
 * downloadable list of owned properties, and plan pricing by subscription level.
 */
using Portable.Dtos;
using Portable.Dtos.Subscription;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums.Subscription;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface ISubscriptionService
    {
        /// <summary>
        /// Only this checkout request is wrapped in Response; the other subscription calls return
        /// their DTOs directly.
        /// </summary>
        Task<Response<SubscriptionCheckoutDto>> GetCompanyPropertiesCheckout(long companyId, CompanyPropertiesSubscriptionUpdateDto subscriptionUpdateDto);
        Task<CompanySubscriptionDetailsDto> CompleteCompanyPropertiesCheckout(long companyId, string checkoutId);
        Task<CompanySubscriptionDetailsDto> UpdateCompanyPropertiesSubscription(long companyId, CompanyPropertiesSubscriptionUpdateDto subscriptionUpdateDto);
        Task<CompanySubscriptionDetailsDto> GetCompanySubscriptionInfo(long companyId);
        Task<FileDto> GetOwnedPropertyListForDownload(long companyId);
        /// <summary>
        /// Pricing maps each PropertySubscriptionLevel key to an int value.
        /// </summary>
        Task<Dictionary<PropertySubscriptionLevel, int>> GetPlanPricing();
    }
}
