/*
 * Models a company's subscription level and a list of properties, each with a paid flag. Copy
 * duplicates both so that edits to the copy stay off the original.
 */
using System.Linq;
using BriroBex.Portable.Common.DataEnums.Subscription;

namespace Brirobex.WebBlazor.Components.Models.Companies;

public class CompanySubscriptionModel: IEditableCompanySubscriptionModel, IReadableCompanySubscriptionModel
{
    public PropertySubscriptionLevel PropertySubscriptionLevel { get; set; }

    /// <summary>
    /// Deep copy: a new list is built and each property is duplicated through its own Copy, so
    /// toggling IsPaid on the copy leaves this instance's properties unchanged.
    /// </summary>
    public CompanySubscriptionModel Copy()
    {
        return new CompanySubscriptionModel
        {
            PropertySubscriptionLevel = PropertySubscriptionLevel,
            Properties = Properties.Select(p => p.Copy()).ToList()
        };
    }

    public List<PropertySubscriptionModel> Properties { get; init; } = new List<PropertySubscriptionModel>();


}

public class PropertySubscriptionModel
{
    /// <summary>
    /// Id and Name are fixed at construction; only IsPaid can change afterwards.
    /// </summary>
    public long Id { get; }
    public string Name { get; }
    public bool IsPaid { get; set; }

    public PropertySubscriptionModel(long id, string name, bool isPaid)
    {
        Id = id;
        Name = name;
        IsPaid = isPaid;
    }

    public PropertySubscriptionModel Copy()
    {
        return new PropertySubscriptionModel(Id, Name, IsPaid);
    }
}
