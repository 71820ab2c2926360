/*
 * Shows a Google reCAPTCHA widget only when it is required and the configured environment is Live
 * or UAT. Rendering produces just an empty placeholder div. After rendering, a JavaScript function
 * builds the widget in that div and returns a widget id, which is kept for later resets.
 * JavaScript calls back into the public JSInvokable methods, and a successful challenge hands its
 * response token to the parent through ResponseChanged.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Enums;
using Serilog;

namespace Brirobex.WebBlazor.Components.ErrorHandling;

public class Recaptcha : ComponentBase
{
    /// <summary>
    /// Id of the placeholder element; the same constant is rendered and passed to JavaScript, so
    /// the script can find the div it fills.
    /// </summary>
    private const string RecaptchaInputElementId = "recaptcha-input";

    private readonly List<EnvironmentType> _recaptchaEnvs = [EnvironmentType.Live, EnvironmentType.UAT];
    /// <summary>
    /// Widget id returned by the JavaScript setup; while it is null the widget is treated as not
    /// yet created, and Reset does nothing.
    /// </summary>
    private int? _recaptchaInputId;

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public string? Response { get; set; }

    [Parameter]
    public EventCallback<string?> ResponseChanged { get; set; }

    [Inject]
    private ISettings Settings { get; set; } = null!;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    /// <summary>
    /// False whenever Required is false or the environment is not in _recaptchaEnvs; in that case
    /// nothing renders and no JavaScript is called.
    /// </summary>
    private bool RecaptchaRequired => Required && _recaptchaEnvs.Contains(Settings.Environment);

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        // Runs after every render, not only the first, because the placeholder div only exists
        // once RecaptchaRequired has rendered it.
        await CreateRecaptchaBadgeIfNeeded();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (RecaptchaRequired)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "recaptcha");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "id", RecaptchaInputElementId);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    public async Task Reset()
    {
        if (_recaptchaInputId.HasValue)
        {
            await JsRuntime.InvokeVoidAsync("resetRecaptcha", _recaptchaInputId.Value);
        }
    }

    [JSInvokable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    // ReSharper disable once UnusedMember.Local
    public void CallbackOnSuccess(string response)
    {
        Log.Information("Recaptcha callback: Success");
        ResponseChanged.InvokeAsync(response);
    }

    [JSInvokable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    // ReSharper disable once UnusedMember.Local
    public void CallbackOnExpired(string response)
    {
        Log.Information("Recaptcha callback: Expired");
    }

    private async Task CreateRecaptchaBadgeIfNeeded()
    {
        if (RecaptchaRequired && !_recaptchaInputId.HasValue)
        {
            // Passes a .NET object reference so the script can call the two callbacks, along with
            // the element id and the configured site key.
            var inputId = await JsRuntime.InvokeAsync<int>("googleRecaptcha", DotNetObjectReference.Create(this), RecaptchaInputElementId, Settings.RecaptchaSiteKey);
            // A returned id of 0 is not stored, so setup is attempted again after the next render.
            if (inputId != 0)
            {
                _recaptchaInputId = inputId;
            }
        }
    }
}
