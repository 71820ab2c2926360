/*
 * Wraps account API calls: each method posts its argument to a fixed ApiRoutes.Accounts route
 * through IHttpService and returns the Response-wrapped result.
 */
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Account;

namespace Brirobex.WebBlazor.Client.Services;

public class AccountService : IAccountService
{
    private readonly IHttpService _httpService;

    public AccountService(IHttpService httpService)
    {
        _httpService = httpService;
    }

    public Task<Response<bool>> IsEmailAvailable(string email)
    {
        return _httpService.Post<bool>(ApiRoutes.Accounts.IsEmailAvailable, email);
    }

    public Task<Response<RegisterResponseDto>> Register(RegisterDto dto)
    {
        return _httpService.Post<RegisterResponseDto>(ApiRoutes.Accounts.Register, dto);
    }
}
