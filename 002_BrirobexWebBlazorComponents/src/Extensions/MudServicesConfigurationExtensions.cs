/*
 * Sets snackbar defaults: filled variant in the bottom-right corner, 100 ms show and hide
 * transitions, and 5000 ms visible before hiding.
 */
using MudBlazor;
using MudBlazor.Services;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class MudServicesConfigurationExtensions
{
    public static void ConfigureSnackBar(this MudServicesConfiguration config)
    {
        config.SnackbarConfiguration.PositionClass = Defaults.Classes.Position.BottomRight;
        config.SnackbarConfiguration.SnackbarVariant = Variant.Filled;
        config.SnackbarConfiguration.HideTransitionDuration = 100;
        config.SnackbarConfiguration.ShowTransitionDuration = 100;
        config.SnackbarConfiguration.VisibleStateDuration = 5000;
    }
}
