// Stands in for the NuGet package ConfigCat.Client (not served here): how often flags are fetched.
using System;

namespace ConfigCat.Client;

/// <summary>
/// The refresh interval asked for; the stand-in fetches nothing, so it is only kept.
/// </summary>
public class PollingMode
{
    internal PollingMode(TimeSpan interval)
    {
        Interval = interval;
    }

    internal TimeSpan Interval { get; }
}
