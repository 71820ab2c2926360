// Stands in for the NuGet package ConfigCat.Client (not served here): the feature-flag client.
using System;
using System.Threading.Tasks;

namespace ConfigCat.Client;

/// <summary>
/// Answers feature flags for a user.
/// </summary>
public interface IConfigCatClient : IDisposable
{
    Task<T> GetValueAsync<T>(string key, T defaultValue, User user);
}
