/*
 * Code-behind for a link component: AccessUser passes UserIdOrEmail to the user service's
 * SetUserToAccess and hands the response to the error service.
 */
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public partial class AccessUserLink
{
    [Parameter] public string UserIdOrEmail { get; set; }
    [Parameter] public string Class { get; set; }

    [Inject] private IErrorService _errorService { get; set; }
    [Inject] private IUserService _userService { get; set; }

    private async Task AccessUser()
    {
        var response = await _userService.SetUserToAccess(UserIdOrEmail);
        _errorService.HandleAnyErrors(response);
    }
}
