using System;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Serilog;

namespace Brirobex.WebBlazor.Client.Services.Kiosk;

/// <summary>
/// There are two main use cases for this service / class:
///  - In a page that wants to redirect to the home page after so long, you anticipate that the user won't need a client (eg you're at the Success page)
///     - In this case you're expecting there might not be the phone number, and so timer most likely _does_ restart after user interaction 
///     - You want to navigate to the kiosk/home url
///  - In a page that does need the phone number, and you anticipate they might actually be typing a phone number or selecting a profile from who are you component    
///     - In this case you might _not_ want the timer to restart after any activity, in the hopes they're actually engaging with the phone number/profile system 
///     - You want to navigate to somewhere "simpler", (eg type your phone number instructions of a manual login for a returning user)   
/// </summary>
public class KioskTimerService : IKioskTimerService, IAsyncDisposable
{
    /// <summary>
    /// When the server cannot be reached, the redirect is retried after this many milliseconds
    /// instead of leaving the kiosk offline.
    /// </summary>
    private const double OfflineRetryInterval = 60000; // 1 minute

    private readonly System.Timers.Timer _redirectTimer = new ();
    private readonly NavigationManager _navigationManager;

    private ListenForInteractionWrapper? _wrapper;
    private IJSRuntime? _js;
    private bool _isInitialized;
    private string? _homeUrl;
    private double? _currentPageInterval;

    public KioskTimerService(NavigationManager navigationManager)
    {
        // The timer fires once; it is restarted only by user activity, a new page timeout or an
        // offline retry.
        _redirectTimer.AutoReset = false;
        _navigationManager = navigationManager;
        // The handler is removed before being added so that it can never be attached twice.
        _redirectTimer.Elapsed -= TimerElapsed;
        _redirectTimer.Elapsed += TimerElapsed;
    }

    /// <summary>
    /// This method will do a best effort and try and listen for user interactivity on the page, this may not happen on react native.
    /// It's safe to call this more than once per page.
    /// </summary>
    public async Task TryInit(IJSRuntime js, string homeUrl)
    {
        // The JS runtime and home URL are updated on every call, even after initialisation, so
        // each page can set its own redirect target.
        _js = js;
        _homeUrl = homeUrl;
        if (_isInitialized)
        {
            return;
        }

        try
        {
            _wrapper = new ListenForInteractionWrapper(js);
            await _wrapper.Init(ResetFromUserActivity);
            // This stays false if the listener fails, which makes SetPageTimeout fall back to a 2
            // minute timeout.
            _isInitialized = true;
        }
        catch (Exception e)
        {
            Log.Error("KioskTimerService failed to load interactivity listener {Exception}", e.Message);
        }
    }
    
    public void SetPageTimeout(TimeSpan? timeSpan)
    {
        WarnIfUninitialized();

        // A null timeout turns the redirect off for this page, and later user activity will not
        // restart it.
        if (!timeSpan.HasValue)
        {
            _currentPageInterval = null;
            _redirectTimer.Stop();
            return;
        }
        
        if (!_isInitialized)
        {
            // Failsafe, so if something goes wrong at least everyone isn't stuck with no keyboard
            timeSpan = TimeSpan.FromMinutes(2);
        }

        _currentPageInterval = timeSpan.Value.TotalMilliseconds;

        // This is a separate private method as we deliberately have the timer reset turned off when
        // setting the timer initially, but we want the timer to reset after the page is loaded without having to wait for 
        // a manual user interaction
        StartTimer();
    }

    private void TimerElapsed(object? sender, ElapsedEventArgs elapsedEventArgs)
    {
        // Elapsed runs outside the async flow, so the async redirect is started fire-and-forget.
        RedirectToHome().FireForgetSafely();
    }

    private async Task RedirectToHome()
    {
        if (_homeUrl == null)
        {
            Log.Error("KioskTimerService tried to redirect to home from {PageUrl} without _homeUrl being set", _navigationManager.Uri);
            return;
        }
        
        // The redirect only happens when the server can be reached, so an offline kiosk does not
        // navigate to a page that cannot load.
        var initRetry = await _js!.InvokeAsync<bool>("checkServerConnection");
        if (!initRetry)
        {
            // This replaces the page interval, so all later activity resets also use 60 seconds
            // until SetPageTimeout is called again.
            _currentPageInterval = OfflineRetryInterval;
            StartTimer();
            return;
        }

        _navigationManager.NavigateTo(_homeUrl);
    }

    private void WarnIfUninitialized()
    {
        if (_isInitialized)
        {
            return;
        }
     
        Log.Warning("KioskTimerService was used without being Initialized on page {PageUrl}", _navigationManager.Uri);
    }

    /// <summary>
    /// Any user interaction restarts the full countdown; with no interval set, it only stops the
    /// timer.
    /// </summary>
    private Task ResetFromUserActivity()
    {
        StartTimer();
        return Task.CompletedTask;
    }

    private void StartTimer()
    {
        _redirectTimer.Stop();
        if (_currentPageInterval == null)
        {
            return;
        }

        _redirectTimer.Interval = _currentPageInterval.Value;
        _redirectTimer.Start();
    }

    public async ValueTask DisposeAsync()
    {
        _redirectTimer.Dispose();
        if (_wrapper != null)
        {
            await _wrapper.DisposeAsync();
        }
    }
}
