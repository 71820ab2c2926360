/*
 * A toggle switch whose CSS classes follow Checked and IsDisabled; Callback flips Checked locally
 * and then reports the new value through CheckedChanged.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public partial class OpToggle : ComponentBase
    {
        [Parameter]
        public bool Checked { get; set; }

        [Parameter]
        public EventCallback<bool> CheckedChanged { get; set; }

        [Parameter]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// For example, checked and enabled builds "op-toggle is-checked".
        /// </summary>
        private string DerivedClass => new CssBuilder("op-toggle")
            .AddClass("is-checked", Checked)
            .AddClass("is-disabled", IsDisabled)
            .Build();

        private async Task Callback()
        {
            Checked = !Checked;

            await CheckedChanged.InvokeAsync(Checked);
        }
    }
}
