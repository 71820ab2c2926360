/*
 * A check-out list row: the user's id and name, whether they are selected to check out, and how
 * many other visitors came with them.
 */
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Models;

public class CheckOutListUserModel
{
    public long UserId { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public bool IsSelectedToCheckOut { get; set; }
    public int OtherVisitors { get; set; }

    public override string ToString()
    {
        var visitorsString = $"{FirstName} {LastName}";
        // A count of zero leaves just the first and last name. Otherwise it appends " + " and the
        // count, worded with the singular or plural person resource.
        if (OtherVisitors != 0)
            visitorsString += $" + {OtherVisitors.ToCountWithPluralisation(Resource.Person, Resource.People)}";
        return visitorsString;
    }
}
