/*
 * Runs a create-or-edit dialog for one country. A caller opens it with OpenForCreate or
 * OpenForEdit, the form edits _editDto, and Save sends that object to the system maintenance
 * service's upsert. On success the dialog hides, shows a snackbar and raises OnSave before the
 * form resets.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.SystemMaintenance
{
    public partial class UpsertCountryDialog
    {
        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;
        [Inject]
        private ISystemMaintenanceService SystemService { get; set; } = default!;
        private CountryDto _originalDto = new CountryDto();
        private bool _isCreating;
        private bool _isVisible;
        private bool _loading;
        private CountryDto _editDto = new CountryDto();

        [Parameter] public EventCallback OnSave { get; set; }

        public void OpenForCreate()
        {
            _editDto = new CountryDto();
            _isCreating = true;
            _isVisible = true;
            // The re-render goes through InvokeAsync so it runs on the renderer's dispatcher even
            // when a caller outside the render flow opens the dialog; the task is not awaited.
            InvokeAsync(StateHasChanged);
        }

        public void OpenForEdit(CountryDto country)
        {
            _originalDto = country;
            _isCreating = false;

            // The values are copied one by one, so edits change only the copy and never the
            // caller's country; any CountryDto property not listed here starts at its default.
            _editDto = new CountryDto()
            {
                Name = country.Name,
                IsoTriCode = country.IsoTriCode,
                IsoDualCode = country.IsoDualCode,
                IsoNumericCode = country.IsoNumericCode,
                PhoneNumberPrefix = country.PhoneNumberPrefix,
                ChargebeeSiteName = country.ChargebeeSiteName,
                DefaultEmergencyNumber = country.DefaultEmergencyNumber,
                PhonePrefixSortOrder = country.PhonePrefixSortOrder
            };
            _isVisible = true;
            InvokeAsync(StateHasChanged);
        }

        public async Task Save()
        {
            // A null or empty IsoDualCode ends Save silently, with no loading flag, no service
            // call and no message.
            if(string.IsNullOrEmpty(_editDto.IsoDualCode))
                return;

            _loading = true;

            var success = await SystemService.UpsertCountry(_editDto);
            
            // The loading flag is cleared whatever the result; on failure nothing else changes and
            // no message appears.
            _loading = false;
            if (success)
            {
                _isVisible = false;

                Snackbar.Add("Upsert country successfully", Severity.Success);
                await OnSave.InvokeAsync();

                // The form is cleared only after a successful upsert, so after a failure the
                // dialog stays open with the entered values.
                _editDto = new CountryDto();
            }

            // This re-render runs in both outcomes, so the cleared loading flag shows.
            await InvokeAsync(StateHasChanged);
        }
    }
}
