/*
 * Declares the header's one parameter, ShowAppDownloadContent, which defaults to true, so a parent
 * must pass false to turn it off.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Shared
{
    public partial class LandingPageHeader
    {
        [Parameter] public bool ShowAppDownloadContent { get; set; } = true;
    }
}
