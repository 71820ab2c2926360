/*
 * Read-only view of a company subscription level and its property list. Copy yields a concrete
 * CompanySubscriptionModel.
 */
using BriroBex.Portable.Common.DataEnums.Subscription;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Models.Companies;

public interface IReadableCompanySubscriptionModel
{
    PropertySubscriptionLevel PropertySubscriptionLevel { get; }
    List<PropertySubscriptionModel> Properties { get; }

    CompanySubscriptionModel Copy();
}
