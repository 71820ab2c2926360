/*
 * Declares one awaitable NotCompanyAdmin call that receives the user's UserInfoDto.
 */
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.ComponentInterfaces;

public interface ISetupBiosecurityOptPage
{
    Task NotCompanyAdmin(UserInfoDto user);
}
