/*
 * Confirms copying to other properties. The parent supplies the properties, the current selection
 * and CopyFunc, and the dialog narrows the offered list to public or private properties. On
 * confirm it runs CopyFunc with the selection; only on success does it hide itself, tell the
 * parent and show a success snackbar.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class CopyToOtherPropertiesDialog : ComponentBase
    {
        [Parameter] public string Heading { get; set; }
        [Parameter] public string Subheading { get; set; }
        [Parameter] public string WarningText { get; set; }
        [Parameter] public bool Loading { get; set; }
        [Parameter] public string NoPropertiesText { get; set; }
        [Parameter] public Func<IEnumerable<PropertyTextDto>, Task<bool>> CopyFunc { get; set; }

        [Parameter] public List<PropertyTextDto> Properties { get; set; } = new List<PropertyTextDto>();
        [Parameter] public IEnumerable<PropertyTextDto> SelectedProperties { get; set; } = new HashSet<PropertyTextDto>();
        [Parameter] public bool IsVisible { get; set; }
        [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
        [Parameter] public PropertyVisibilityFilter VisibilityFilter { get; set; } = PropertyVisibilityFilter.All;

        [Inject] private ISnackbar Snackbar { get; set; }
        private bool _isSending;
        /// <summary>
        /// Recomputed on every read; the All filter returns the Properties list itself, not a copy.
        /// </summary>
        private List<PropertyTextDto> AvailableForCopy => GetAvailableForCopy();

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
        }

        private async Task OnConfirmClicked()
        {
            _isSending = true;
            // A false result leaves the dialog open with no message.
            var success = await CopyFunc(SelectedProperties);
            _isSending = false;

            if (success)
            {
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(IsVisible);
                Snackbar.Add(Resources.Resource.CopiedSuccessfully, Severity.Success);
            }
        }

        private List<PropertyTextDto> GetAvailableForCopy()
        {
            // Any value other than All, Public or Private throws ArgumentOutOfRangeException.
            return VisibilityFilter switch
            {
                PropertyVisibilityFilter.All => Properties,
                PropertyVisibilityFilter.Public => Properties.Where(p => p.IsPublic).ToList(),
                PropertyVisibilityFilter.Private => Properties.Where(p => !p.IsPublic).ToList(),
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}
