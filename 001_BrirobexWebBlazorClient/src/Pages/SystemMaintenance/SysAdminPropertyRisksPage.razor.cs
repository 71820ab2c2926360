/*
 * Shows and deletes the risks recorded against one property, whose id comes from the route. On
 * startup the page fetches that property's risks into the table. The table reports its checked
 * rows back, and they replace the current selection. A delete request is refused with an error
 * message while nothing is selected; otherwise it raises a confirmation flag. Deleting sends the
 * chosen ids to the maintenance service and reloads the list after a success.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components;
using System.Linq;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Risk;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance
{
    [Route("/system-maintenance/properties/{PropertyId:long}/risks")]
    public partial class SysAdminPropertyRisksPage : ComponentBase
    {
        //----------------------------------------------------------------------------------------
        #region Page Parameters

        [Parameter]
        public long PropertyId { get; set; }

        #endregion
        //----------------------------------------------------------------------------------------
        #region Injected services

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IPropertyRiskService PropertyRiskService { get; set; }

        [Inject]
        private ISystemMaintenanceService SystemService { get; set; }

        #endregion
        //----------------------------------------------------------------------------------------
        #region Variables

        private List<RiskDto> _risks = new();
        /// <summary>
        /// Rows the table currently reports as checked. The whole set is swapped on each selection
        /// change rather than edited in place.
        /// </summary>
        private HashSet<RiskDto> _selectedRisks = new();
        private bool _isLoading = true;
        private bool _isDeleteDialogVisible;
        private string _tableHeader = "";
        private const string DialogHeader = "Are you sure you want to delete these risk(s)?";
        private const string DialogBody = "This action can't be undone and the risk(s) will be permanently deleted";

        #endregion
        //----------------------------------------------------------------------------------------
        #region Setup Functions

        protected override async Task OnInitializedAsync()
        {
            await LoadRisks();
        }

        /// <summary>
        /// Used both for the first load and for the refresh after a delete.
        /// </summary>
        private async Task LoadRisks()
        {
            var propertyData = await PropertyRiskService.GetRisks(PropertyId);
            if (propertyData == null)
            {
                // Navigating away does not stop this method, so the fields below are still set.
                NavigationManager.NavigateTo("system-maintenance/properties");
            }
            // Falls back to an empty list, so a missing result never leaves the table bound to
            // null.
            _risks = propertyData?.Risks ?? new List<RiskDto>();
            _tableHeader = $"Risks For Property With Id: {PropertyId}";
            // Only ever cleared here, so a refresh after a delete keeps the existing table on
            // screen instead of showing the loading state again.
            _isLoading = false;
        }

        #endregion
        //----------------------------------------------------------------------------------------
        #region  Widget Events

        private void ShowConfirmDeleteDialog()
        {
            if (!_selectedRisks.Any())
            {
                Snackbar.Add("Please select at least one risk to delete", Severity.Error);
                return;
            }
            // Opening the dialog only sets this flag. The actual removal happens in DeleteRisks.
            _isDeleteDialogVisible = true;
        }

        private async Task DeleteRisks()
        {
            // Only ids are sent. For example, two checked risks with ids 4 and 9 become the list
            // [4, 9].
            var selectedRisksIds = _selectedRisks.Select(selectedRisk => selectedRisk.Id).ToList();
            var propertyRisksToDeleteDto = new PropertyRisksToDeleteDto() { RisksIds = selectedRisksIds };
            
            // When the call reports failure, nothing happens here: no message is shown and the
            // list stays as it was.
            if (await SystemService.DeletePropertyRisks(PropertyId, propertyRisksToDeleteDto))
            {
                Snackbar.Add("Risk(s) successfully deleted", Severity.Success);
                // Reloads from the server so the deleted rows disappear from the table.
                await LoadRisks();
            }
        }

        private void GetSelectedRisks(HashSet<RiskDto> selectedRisks)
        {
            _selectedRisks = selectedRisks;
        }

        #endregion
    }
}
