/*
 * Registration calls that check whether an email is free and register a user, each result wrapped
 * in Response.
 */
using Portable.Dtos;
using Portable.Dtos.Account;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IAccountService
{
    Task<Response<bool>> IsEmailAvailable(string email);
    Task<Response<RegisterResponseDto>> Register(RegisterDto dto);
}
