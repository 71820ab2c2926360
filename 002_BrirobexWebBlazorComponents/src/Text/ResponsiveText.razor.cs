/*
 * Declares the parameters of a text component: a breakpoint, two typography settings, separate
 * style and class values for the container and the text, and a color and alignment.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Extensions;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Text;

public partial class ResponsiveText
{
    [Parameter] public Breakpoint Breakpoint { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public Typo Typo { get; set; }
    /// <summary>
    /// A second typography value kept beside Typo; neither has a default set in this class.
    /// </summary>
    [Parameter] public Typo InvertTypo { get; set; }
    [Parameter] public string ContainerStyle { get; set; }
    [Parameter] public string ContainerClass { get; set; }
    [Parameter] public string Style { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public Color Color { get; set; }
    [Parameter] public Align Align { get; set; }
}
