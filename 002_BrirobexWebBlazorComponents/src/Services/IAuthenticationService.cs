/*
 * Login by password or by link, sending of login links, and logout.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Logon;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;
public interface IAuthenticationService
{
    Task Logout();
    Task<Response<LoginResponseDto>> LoginWithPassword(LoginRequestDto loginDto);
    Task<Response<bool>> LoginWithLink(LinkLoginDto linkLoginDto);
    /// <summary>
    /// params allows zero or more contact methods to be passed.
    /// </summary>
    Task<Response<bool>> SendLoginLink(string email, params ContactMethod[] contactMethods);
}
