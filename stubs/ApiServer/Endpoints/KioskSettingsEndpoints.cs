// Stand-in back end: a property's kiosk settings tab. Reading them sets up the property's kiosk (its auth code is
// made once) so that the kiosk link it shows opens the kiosk pages.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
using Portable.Dtos.Kiosk;

namespace ApiServer.Endpoints;

public static class KioskSettingsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/kiosk-settings", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<KioskSettingsDto>(store, context, propertyId, (_, property) => Api.Ok(Settings(store, Kiosk(store, property)))));

        app.MapPost("api/properties/{propertyId:long}/check-in-link-enabled", async (HttpContext context, long propertyId) =>
        {
            var enabled = await Api.Body<bool>(context.Request);
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                Kiosk(store, property).Setup.IsQrCheckInEnabled = enabled;
                return Api.Ok(true);
            });
        });

        app.MapPost("api/properties/{propertyId:long}/notify-host-enabled", async (HttpContext context, long propertyId) =>
        {
            var enabled = await Api.Body<bool>(context.Request);
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                Kiosk(store, property).Setup.IsNotifyHostEnabled = enabled;
                return Api.Ok(true);
            });
        });
    }

    public static KioskRecord Kiosk(Store store, PropertyRecord property) =>
        store.Kiosks.Find(k => k.PropertyId == property.Id) ?? store.SetKiosk(property.Id, new KioskSetup
        {
            PropertyName = property.Name,
            CompanyId = property.OwningCompanyId,
            KioskFeatureEnabled = true,
            // What the property's tabs hold so far; saving a tab later changes it.
            CheckInQuestions = store.PropertyQuestions.GetValueOrDefault(property.Id)?.ToList() ?? new(),
            Rules = store.PropertyRules.GetValueOrDefault(property.Id),
            Jobs = store.Jobs.Where(j => store.PropertyJobIds.GetValueOrDefault(property.Id)?.Contains(j.Id) == true).ToList(),
        });

    /// <summary>The property's check-in link (the kiosk's link for phones), as its QR codes carry it.</summary>
    public static string CheckInLink(HttpContext context, KioskRecord kiosk) =>
        $"{context.Request.Scheme}://{context.Request.Host}/checkin/{kiosk.PropertyId}/{kiosk.AuthCode}";

    public static KioskSettingsDto Settings(Store store, KioskRecord kiosk) => new()
    {
        IsQrCheckInEnabled = kiosk.Setup.IsQrCheckInEnabled,
        IsNotifyHostEnabledForKiosk = kiosk.Setup.IsNotifyHostEnabled,
        KioskUrl = $"/kiosk/{kiosk.PropertyId}/{kiosk.AuthCode}",
        KioskShortUrl = store.ShortUrl("", $"/kiosk/{kiosk.PropertyId}/{kiosk.AuthCode}"),
    };
}
