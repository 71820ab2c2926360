/*
 * Shows a mobile check-in caption and, once available, a QR code image for the given FarmId and
 * AuthCode. The first render has no QrCode and so shows only the caption. After that render,
 * OnAfterRenderAsync fetches the code once from the injected kiosk content service, stores it and
 * re-renders.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Kiosk;

public class CheckInLinkQrCode : ComponentBase
{
    [Parameter]
    public long FarmId { get; set; }
    
    [Parameter]
    public string? AuthCode { get; set; }

    [Parameter]
    public string? Class { get; set; }
    
    /// <summary>
    /// Not a parameter; it is filled in after the first render and used as the image src exactly as
    /// returned.
    /// </summary>
    public string? QrCode { get; set; }
    
    [Inject]
    private IKioskContentService? KioskContentService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");
        builder.OpenElement(2, "p");
        builder.AddAttribute(3, "class", "qr-text");
        builder.AddContent(4, Resource.MobileCheckIn);
        builder.CloseElement();
        // A null or blank code skips the img element entirely rather than rendering an empty src.
        if (!string.IsNullOrWhiteSpace(QrCode))
        {
            builder.OpenElement(5, "img");
            builder.AddAttribute(6, "class", Class);
            builder.AddAttribute(7, "src", QrCode);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
    
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        
        if (firstRender)
        {
            // Runs only after the first render; FarmId is sent as its decimal string.
            string qrCode = await KioskContentService!.GetQrCode(FarmId.ToString(), AuthCode!);
            QrCode = qrCode;
            await InvokeAsync(StateHasChanged);
        }
    }
}
