/*
 * Holds the private state of a Blazor component as fields only: references to dialog, map and
 * tabbed-form components, cached user, property and location data, and flags. Many of these fields
 * start null, so code reading them must allow for that.
 */
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Portable.Dtos.Properties;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Incidents
{
    public partial class IncidentForm : ComponentBase
    {
        private PropertyLocationDto _propertyLocationDto;
        /// <summary>
        /// These nullable component references start null and stay null until assigned, so each use
        /// needs a null check.
        /// </summary>
        private EditIncidentMap? _previewMap;
        private bool _showFullMapEditor;
        private TabbedForm? _formRef;
        private UnsavedChangesDialog? _confirmUnsavedDialogRef;
        private IncidentModel? _originalIncident;
        private ConfirmationDialog? _confirmDiscardChangesDialogRef;
        private ConfirmationDialog? _confirmMoveIncidentDialogRef;
        private ConfirmationDialog? _archivingIncidentDialogRef;
        private ConfirmationDialog? _unarchivingIncidentDialogRef;
        private ConfirmationDialog? _updateToReviewingDialog;
        private ConfirmationDialog? _linkedTaskConfirmationDialogRef;

        private IncidentRiskLinkDialog? _incidentRiskLinkDialog;
        private LinkTasksDialog? _linkTasksDialog;


        private Point? _oldLocation;
        /// <summary>
        /// The null-forgiving initializer only silences the nullable warning; the field still holds
        /// null until assigned, and dereferencing it earlier throws NullReferenceException.
        /// </summary>
        private UserInfoDto _user = null!;
        private bool _incidentSet;
        private FormTab _selectedTab = null!;
        private string? _ownerSearchText;
        private PropertyTextDto _property = default!;
        private StatusOrArchived _statusOrArchived;
        /// <summary>
        /// Starts true, unlike the other flags, which default to false.
        /// </summary>
        private bool _internalLoading = true;
        private FormTab _detailsTab = null!;
        private FormTab _managementTab = null!;
        private FormTab _actionTab = null!;
        private bool _linkedTasksContentIsOpenMobile;
        private IncidentHistoryDataProvider _dataProvider = null!;
        private bool _revertingProperty;

        private bool _isTaskEditorDialogVisible;
    }
}
