/*
 * Writable view of a company subscription. The level can be set, but the property list is get-only
 * and can only be changed in place.
 */
using BriroBex.Portable.Common.DataEnums.Subscription;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Models.Companies;

public interface IEditableCompanySubscriptionModel
{
    PropertySubscriptionLevel PropertySubscriptionLevel { get; set; }
    List<PropertySubscriptionModel> Properties { get; }
}
