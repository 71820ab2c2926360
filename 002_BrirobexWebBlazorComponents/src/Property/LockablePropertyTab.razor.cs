/*
 * Code-behind for a Blazor property tab whose parameters carry lock state, feature text, an image
 * and alternative content fragments. It also supplies two actions, opening the marketing demo page
 * and routing to billing settings for the current property.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Property
{
    public partial class LockablePropertyTab : ComponentBase
    {
        [Inject] IUserService _userService { get; set; } = default!;
        [Inject] IJSRuntime _js { get; set; } = default!;
        [Inject] NavigationManager _navigationManager { get; set; } = default!;

        [Parameter] public bool IsUnlocked { get; set; }

        [Parameter] public long PropertyId { get; set; }

        [Parameter] public string Title { get; set; } = default!;

        [Parameter] public bool IsBeta { get; set; }

        [Parameter] public string ImageSrc { get; set; } = default!;

        [Parameter] public string FeatureName { get; set; } = default!;

        [Parameter] public string FeatureTagLine { get; set; } = default!;

        [Parameter] public string FeatureDescription { get; set; } = default!;

        [Parameter] public bool IsPaidPropertyFeature { get; set; }

        [Parameter] public RenderFragment UpgradeContent { get; set; } = default!;

        [Parameter] public RenderFragment? UnlockedContent { get; set; }

        [Parameter] public RenderFragment? ChildContent { get; set; }

        private async Task BookADemo()
        {
            // Calls the browser's window.open via JS interop; "_blank" opens the demo in a new tab
            // or window, so the current page keeps its state.
            await _js.InvokeVoidAsync("open", BriroBex.Portable.Common.Constants.MarketingWebsiteUrls.Demo, "_blank");
        }

        private void Upgrade()
        {
            // The relative URL resolves against the app's base URI, and forceLoad false keeps
            // in-app routing without a full page reload.
            _navigationManager.NavigateTo($"settings?InternalTabRoute=Billing&propertyId={PropertyId}", forceLoad: false);
        }

        /// <summary>
        /// UnlockedContent takes precedence when both are set; the result is null when neither is
        /// supplied.
        /// </summary>
        private RenderFragment? UnlockedDisplay => UnlockedContent ?? ChildContent;
    }
}
