// Stands in for the NuGet package ConfigCat.Client (not served here): the client's options.
using System.Collections.Generic;
using System.Net.Http;

namespace ConfigCat.Client;

/// <summary>
/// What ConfigCatClient.Get is configured with. LocalSettings holds the flag values the client
/// answers with (empty unless set); the handler and polling mode are kept and not used.
/// </summary>
public class ConfigCatClientOptions
{
    public HttpClientHandler HttpClientHandler { get; set; }

    public PollingMode PollingMode { get; set; }

    public IDictionary<string, object> LocalSettings { get; } = new Dictionary<string, object>();
}
