// Stands in for the NuGet package Serilog.Sinks.Datadog.Logs (not served here): the sink it adds.
using System;
using Serilog.Core;
using Serilog.Events;

namespace Serilog;

/// <summary>
/// Writes each event as one line to the console, which in the browser is the developer console:
/// warnings and worse to the error stream (console.error), the rest to console.log.
/// </summary>
internal sealed class BrowserConsoleSink : ILogEventSink
{
    private readonly string _source;
    private readonly string _service;

    public BrowserConsoleSink(string source, string service)
    {
        _source = source;
        _service = service;
    }

    public void Emit(LogEvent logEvent)
    {
        var line = $"[{logEvent.Timestamp:HH:mm:ss} {logEvent.Level}] {_service} ({_source}): {logEvent.RenderMessage()}";
        if (logEvent.Exception != null)
        {
            line += Environment.NewLine + logEvent.Exception;
        }

        // Standard output: in Blazor WebAssembly a line on standard error raises the page's error bar.
        Console.Out.WriteLine(line);
    }
}
