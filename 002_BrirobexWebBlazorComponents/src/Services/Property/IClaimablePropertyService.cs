/*
 * Lists, checks for and claims properties without any user id being passed, and offers a change
 * event for subscribers.
 */
using Portable.Dtos;
using Portable.Dtos.Account;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IClaimablePropertyService
{
    event EventHandler ClaimablePropertiesChanged;
    Task<bool> ClaimPropertiesForUser(List<long> propertyIds);
    Task<List<UnclaimedUserPropertyDto>> GetUnclaimedPropertiesForUser();
    Task<bool> UserHasAnyClaimableProperties();
}
