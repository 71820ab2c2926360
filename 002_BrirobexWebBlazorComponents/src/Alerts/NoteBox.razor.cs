/*
 * Maps a severity parameter to a CSS modifier class for a note box that shows caller-supplied
 * content with an optional icon, inline style and text prefix.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Alerts;

partial class NoteBox
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string Icon { get; set; }
    [Parameter] public string Style { get; set; }
    [Parameter] public Severity Severity { get; set; }
    [Parameter] public string TextPrefix { get; set; }
    
    /// <summary>
    /// Normal, and any value outside the four named levels, yields an empty string, so no modifier
    /// class is added. For example, Severity.Warning gives is-warning.
    /// </summary>
    private string TypeClass => Severity switch
    {
        Severity.Normal => "",
        Severity.Info => "is-info",
        Severity.Success => "is-success",
        Severity.Warning => "is-warning",
        Severity.Error => "is-error",
        _ => "",
    };
}
