/*
 * Composes the CSS class for a tool button from its Selected flag. The icon, click callback and
 * disabled state come in as parameters.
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
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

partial class OpToolButton
{
    [Parameter] public string Icon { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Selected { get; set; }
    
    /// <summary>
    /// Selected gives "op-tool-button is-selected"; unselected gives "op-tool-button " with a
    /// trailing space.
    /// </summary>
    private string DerivedClass 
        => "op-tool-button " + (Selected ? "is-selected": "");
}
