/*
 * Renders a system-admin page that lists the incidents of one property, chosen by the route id,
 * and lets the user delete several of them after a confirmation. The markup is built by hand in
 * the render tree. BuildRenderTree wraps everything in an authorization view limited to the
 * SystemAdmin role, and RenderPageContent shows only a skeleton until the first load completes.
 * OnInitializedAsync calls LoadIncidents, which fills the table. The table reports its
 * multi-selection into _selectedIncidents. The danger button opens the confirmation dialog only
 * when something is selected. The dialog's action calls DeleteIncidents, which sends the selected
 * ids and, on success, reloads the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.SystemMaintenance;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance
{
    /// <summary>
    /// The long constraint means a route whose id segment is not a valid long does not reach this
    /// page.
    /// </summary>
    [Route("/system-maintenance/properties/{PropertyId:long}/incidents")]
    public class SysAdminPropertyIncidentsPage : ComponentBase
    {
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private ISystemMaintenanceService SystemService { get; set; }

        [Parameter] public long PropertyId { get; set; }

        private List<IncidentForSystemMaintenanceDto> _incidents = new List<IncidentForSystemMaintenanceDto>();
        /// <summary>
        /// Holds whatever set the table last reported through OnSelectedItemsChanged; it starts
        /// empty, so deletion is refused until the user selects rows.
        /// </summary>
        private HashSet<IncidentForSystemMaintenanceDto> _selectedIncidents = new HashSet<IncidentForSystemMaintenanceDto>();
        /// <summary>
        /// Starts true so the first render, before OnInitializedAsync finishes, shows the skeleton
        /// instead of an empty table.
        /// </summary>
        private bool _isLoading = true;
        private string _tableHeader = "";
        /// <summary>
        /// Drives the dialog's IsVisible parameter; it is kept in step with the dialog through
        /// IsVisibleChanged.
        /// </summary>
        private bool _isDeleteDialogVisible;

        private const string DialogHeader = "Are you sure you want to delete these incident(s)?";
        private const string DialogBody = "This action can't be undone and the incident(s) will be permanently deleted";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers must stay fixed for each source position so the renderer can diff
            // successive renders; each nested fragment starts its own numbering at 0.
            builder.OpenComponent<LoggedInAuthorizeView>(0);
            builder.AddComponentParameter(1, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderPageContent);
            builder.CloseComponent();
        }

        private void RenderPageContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.Incidents);
            builder.CloseComponent();

            // While loading, only the title and a skeleton are emitted; the early return skips the
            // dialog, buttons and table.
            if (_isLoading)
            {
                builder.OpenComponent<MudSkeleton>(2);
                builder.AddComponentParameter(3, "Height", "300px");
                builder.AddComponentParameter(4, "Width", "500px");
                builder.AddComponentParameter(5, "Animation", Animation.Wave);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<ConfirmActionDialog>(6);
            builder.AddComponentParameter(7, "Heading", DialogHeader);
            builder.AddComponentParameter(8, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteIncidents));
            builder.AddComponentParameter(9, "IsVisible", _isDeleteDialogVisible);
            // This hand-written two-way binding copies the dialog's own visibility changes, such
            // as closing, back into the field. Without it, the next render would pass the stale
            // value back to the dialog.
            builder.AddComponentParameter(10, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { _isDeleteDialogVisible = value; }));
            builder.AddAttribute(11, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<MudText>(0);
                body.AddComponentParameter(1, "Class", "mb-2");
                body.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, DialogBody)));
                body.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(12);
            builder.AddComponentParameter(13, "Class", "my-2 ml-2");
            builder.AddComponentParameter(14, "StartIcon", Icons.Material.Filled.ArrowBack);
            // NavigateTo resolves this relative path against the app's base URI, leading back to
            // the property list.
            builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("system-maintenance/properties")));
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Go Back")));
            builder.CloseComponent();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "style", "margin: 8px 8px");
            builder.OpenComponent<StandardTable<IncidentForSystemMaintenanceDto>>(19);
            builder.AddComponentParameter(20, "Items", _incidents);
            // The table passes its current selection to GetSelectedIncidents each time it changes;
            // that set is what DeleteIncidents later reads.
            builder.AddComponentParameter(21, "OnSelectedItemsChanged", EventCallback.Factory.Create<HashSet<IncidentForSystemMaintenanceDto>>(this, GetSelectedIncidents));
            builder.AddComponentParameter(22, "Heading", _tableHeader);
            builder.AddComponentParameter(23, "IsMultiSelectionEnabled", true);
            builder.AddAttribute(24, "HeaderContent", (RenderFragment)RenderTableHeader);
            // Shown by the table when _incidents has no items.
            builder.AddAttribute(25, "DataEmptyStateContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<TableEmptyState>(0);
                empty.AddComponentParameter(1, "Heading", "Property has no incidents");
                empty.CloseComponent();
            }));
            builder.AddAttribute(26, "RowTemplate", (RenderFragment<IncidentForSystemMaintenanceDto>)RenderIncidentRow);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<BrirobexButton>(27);
            builder.AddComponentParameter(28, "Class", "my-2 ml-2");
            builder.AddComponentParameter(29, "Type", ButtonType.Danger);
            builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowConfirmDeleteDialog));
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Delete incident(s)")));
            builder.CloseComponent();
        }

        private static void RenderTableHeader(RenderTreeBuilder builder)
        {
            AddHeaderCell(builder, 0, "Title");
            AddHeaderCell(builder, 1, "Incident Type");
            AddHeaderCell(builder, 2, "Description");
            AddHeaderCell(builder, 3, "Affected Person");
        }

        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
        {
            // The region gives each header cell its own sequence scope, so this helper can reuse
            // sequence numbers 0 to 2 on every call without clashing with other cells.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudText>(0);
                header.AddComponentParameter(1, "Typo", Typo.subtitle2);
                header.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
                header.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static RenderFragment RenderIncidentRow(IncidentForSystemMaintenanceDto incident) => builder =>
        {
            AddCell(builder, 0, incident.Title);
            // The incident's IncidentTypes are turned into one display string by
            // GetIncidentTypeString, given "Other" and a delegate that localizes each enum value's
            // description.
            AddCell(builder, 1, IncidentTypeExtensions.GetIncidentTypeString(incident.IncidentTypes, "Other", type => EnumExtensions.GetLocalizedDescription(type)));
            AddCell(builder, 2, incident.Description);
            AddCell(builder, 3, incident.AffectedPersonName);
        };

        private static void AddCell(RenderTreeBuilder builder, int sequence, string value)
        {
            // The region serves the same purpose as in AddHeaderCell: the four cells of a row can
            // share inner sequence numbers.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadIncidents();
        }

        private async Task LoadIncidents()
        {
            // The response carries both ErrorCodes and Content, and both are read below.
            var response = await SystemService.GetPropertyIncidents(PropertyId);

            // For an unknown property id the user is sent back to the property list; the method
            // still goes on to the assignments below.
            if (response.ErrorCodes.Contains(ErrorCode.PropertyDoesNotExist))
            {
                NavigationManager.NavigateTo("system-maintenance/properties");
            }

            // Replacing the list reference is enough for the table to receive the new Items on the
            // next render. That render follows OnInitializedAsync or the event callback that led
            // here.
            _incidents = response.Content.PropertyIncidents;
            _tableHeader = $"Incidents For Property With Id: {PropertyId}";
            // Clearing the flag lets the full page render in place of the skeleton.
            _isLoading = false;
        }

        private void ShowConfirmDeleteDialog()
        {
            // With nothing selected, an error snackbar is shown and the dialog stays closed.
            if (!_selectedIncidents.Any())
            {
                Snackbar.Add("Please select at least one incident to delete", Severity.Error);
                return;
            }
            _isDeleteDialogVisible = true;
        }

        private async Task DeleteIncidents()
        {
            // Only the ids are sent. For example, if the rows with ids 4 and 9 are selected,
            // IncidentIds becomes [4, 9].
            var incidentIds = _selectedIncidents.Select(selectedIncident => selectedIncident.Id).ToList();

            var incidentsToDelete = new PropertyIncidentsToDeleteDto()
            {
                IncidentIds = incidentIds
            };

            // The service reports the outcome as a bool; the page gives no message on false and
            // leaves the list as it was.
            var hasDeletedIncidents = await SystemService.DeletePropertyIncidents(PropertyId, incidentsToDelete);

            if (hasDeletedIncidents)
            {
                Snackbar.Add("Incident(s) successfully deleted", Severity.Success);
                // Reloading refetches the list, so the deleted rows disappear from the table.
                await LoadIncidents();
            }
        }

        private void GetSelectedIncidents(HashSet<IncidentForSystemMaintenanceDto> selectedIncidents)
        {
            // Stores the table's set by reference and does not copy it.
            _selectedIncidents = selectedIncidents;
        }
    }
}
