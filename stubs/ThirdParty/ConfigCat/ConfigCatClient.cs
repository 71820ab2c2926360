// Stands in for the NuGet package ConfigCat.Client (not served here): the feature-flag client.
using System;
using System.Threading.Tasks;

namespace ConfigCat.Client;

/// <summary>
/// A feature-flag client with no network: a flag's value comes from the options' LocalSettings,
/// else the default the caller passes. The key and the polling mode are kept and not used.
/// </summary>
public sealed class ConfigCatClient : IConfigCatClient
{
    private readonly ConfigCatClientOptions _options;

    private ConfigCatClient(ConfigCatClientOptions options)
    {
        _options = options;
    }

    public static IConfigCatClient Get(string sdkKey, Action<ConfigCatClientOptions> configurationAction)
    {
        var options = new ConfigCatClientOptions();
        configurationAction?.Invoke(options);
        return new ConfigCatClient(options);
    }

    public Task<T> GetValueAsync<T>(string key, T defaultValue, User user)
    {
        if (key == null || !_options.LocalSettings.TryGetValue(key, out var value) || value == null)
        {
            return Task.FromResult(defaultValue);
        }

        if (value is T typed)
        {
            return Task.FromResult(typed);
        }

        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        var converted = type.IsEnum
            ? Enum.Parse(type, value.ToString(), ignoreCase: true)
            : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        return Task.FromResult((T)converted);
    }

    public void Dispose()
    {
        _options.HttpClientHandler?.Dispose();
    }
}
