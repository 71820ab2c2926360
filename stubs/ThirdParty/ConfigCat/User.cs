// Stands in for the NuGet package ConfigCat.Client (not served here): the user a flag is read for.
using System.Collections.Generic;

namespace ConfigCat.Client;

/// <summary>
/// The user's id, email and custom attributes; the stand-in does no targeting with them.
/// </summary>
public class User
{
    public User(string identifier)
    {
        Identifier = identifier;
    }

    public string Identifier { get; }

    public string Email { get; set; }

    public IDictionary<string, string> Custom { get; } = new Dictionary<string, string>();
}
