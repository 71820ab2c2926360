using System;
using System.Threading.Tasks;
using Serilog;

namespace Brirobex.WebBlazor.Components.Extensions;

/// <summary>
/// Extensions for starting tasks without awaiting them.
/// </summary>
public static class AsyncExtensions
{
    /// <summary>
    /// Fires a task forgetting all about it but awaiting any exceptions and logging them with standard logging methods
    /// </summary>
    public static async void FireForgetSafely(this Task task, Action<Exception>? onException = null)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            if (onException != null)
            {
                onException(e);
                return;
            }

            Log.Error(e, "Unhandled exception thrown in fire and forget task: {ErrorMessage}", e.Message);
        }
    }
}
