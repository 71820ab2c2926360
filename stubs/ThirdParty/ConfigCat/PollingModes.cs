// Stands in for the NuGet package ConfigCat.Client (not served here): the polling mode factory.
using System;

namespace ConfigCat.Client;

public static class PollingModes
{
    public static PollingMode AutoPoll(TimeSpan pollInterval)
    {
        return new PollingMode(pollInterval);
    }
}
