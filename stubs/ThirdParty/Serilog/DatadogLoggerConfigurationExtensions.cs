// Stands in for the NuGet package Serilog.Sinks.Datadog.Logs (not served here): WriteTo.DatadogLogs.
using Serilog.Configuration;

namespace Serilog;

public static class DatadogLoggerConfigurationExtensions
{
    /// <summary>
    /// Sends events to the browser console instead of a log service; the API key is not used.
    /// </summary>
    public static LoggerConfiguration DatadogLogs(this LoggerSinkConfiguration loggerConfiguration, string apiKey, string source = null, string service = null)
    {
        return loggerConfiguration.Sink(new BrowserConsoleSink(source, service));
    }
}
