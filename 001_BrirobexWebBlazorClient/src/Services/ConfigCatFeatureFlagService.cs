/*
 * Evaluates remote feature flags for the signed-in user through the ConfigCat client. Each lookup
 * first fetches the logged-in user from IUserService and turns it into a ConfigCat User. That User
 * carries the user id, the email and a set of custom string attributes for targeting rules. The
 * client is then asked for the flag value with a typed default, and every evaluated value is
 * written to the debug log.
 */
using ConfigCat.Client;
using Microsoft.Extensions.Logging;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.User;
using Serilog;
using Serilog.Events;

namespace Brirobex.WebBlazor.Client.Services;

public class ConfigCatFeatureFlagService : IFeatureFlagService, IDisposable
{
    private readonly IConfigCatClient _configCatClient;
    private readonly IUserService _userService;
    private const string LogServiceName = "ConfigCatFeatureFlagService";

    public ConfigCatFeatureFlagService(IConfigCatClient configCatClient, IUserService userService)
    {
        _configCatClient = configCatClient;
        _userService = userService;
    }

    /// <summary>
    /// Disposing this service also disposes the injected ConfigCat client, so the client's lifetime
    /// ends with this service's.
    /// </summary>
    public void Dispose()
    {
        Log.Debug("{Service} Dispose method called.", LogServiceName);
        GC.SuppressFinalize(this);
        _configCatClient?.Dispose();
    }

    /// <summary>
    /// Reads the "webLogLevel" flag as a LogEventLevel; Information is the default the client
    /// returns when the flag can't be evaluated.
    /// </summary>
    public async Task<LogEventLevel> GetMinimumLogLevel()
    {
        return await GetValueAsync("webLogLevel", LogEventLevel.Information);
    }

    /// <summary>
    /// T is taken from defaultValue, so the default's type decides the type the flag is read as.
    /// With no logged-in user, configCatUser is null, the flag is evaluated without user targeting,
    /// and the log shows a null UserId.
    /// </summary>
    private async Task<T> GetValueAsync<T>(string key, T defaultValue)
    {
        var userInfo = await _userService.GetLoggedInUserAsync(false);
        var configCatUser = ConvertToConfigCatUser(userInfo);

        var value = await _configCatClient.GetValueAsync(key, defaultValue, configCatUser);

        Log.Debug(
            "{Service} evaluating userId {UserId} feature flag {Key} and received {Value}",
            LogServiceName, configCatUser?.Identifier, key, value
        );

        return value;
    }

    /// <summary>
    /// A null DTO gives a null User. Every custom attribute holds the ToString text of its DTO
    /// property, so targeting rules have to compare against those strings.
    /// </summary>
    public User ConvertToConfigCatUser(UserInfoDto? userInfoDto)
    {
        if (userInfoDto == null)
        {
            return null;
        }
        return new User(userInfoDto.UserId.ToString()) 
        {
            Email = userInfoDto.Email,
            Custom =
            {
                { "IsSystemAdmin", userInfoDto.IsSystemAdmin.ToString() },
                { "IsSales", userInfoDto.IsSales.ToString() },
                { "IsGhosting", userInfoDto.IsGhosting.ToString() },
                { "ActiveCompanyId", userInfoDto.ActiveCompanyId.ToString() },
                { "IsCompanyAdmin", userInfoDto.IsCompanyAdmin.ToString() },
                { "IsTeamLeader", userInfoDto.IsTeamLeader.ToString() },
                { "IsPropertyAdmin", userInfoDto.IsPropertyAdminInAnyTeamForAnyCompany.ToString() },
                { "ActiveCompanyHasTeamLocator", userInfoDto.ActiveCompanyHasTeamLocator.ToString() },
                { "ActiveCompanyHasTasksOnWebEnabled", userInfoDto.ActiveCompanyHasTasksOnWebEnabled.ToString() },
                { "CompanyTrialState", userInfoDto.CompanyTrialState.ToString() },
            },
        };
    }
}
