using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Portable.Dtos.BulkUpload;

namespace Brirobex.WebBlazor.Components.Inputs.Uploads;
/// <summary>
/// BulkUploadUsers.razor code: registers the users of a CSV file and shows what the upload did.
/// </summary>
public partial class BulkUploadUsers : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private ISystemMaintenanceService SystemService { get; set; } = null!;

    private UserBulkUploadModel _userBulkUploadModel = new();

    private UserBulkUploadStatDto _stats;

    /// <summary>
    /// Upload stays disabled until a file is chosen.
    /// </summary>
    private bool UploadDisabled => _userBulkUploadModel.FileUploadModel is null;

    private void UploadUsers(InputFileChangeEventArgs e)
    {
        // A rejected file leaves any earlier accepted file in the model unchanged.
        if (UploadBulkProperties.IsValidFile(e.File, Snackbar)) {
            _userBulkUploadModel.FileUploadModel = new FileUploadModel
            {
                FileObject = e.File,
                FileId = e.File.Name
            };
        }
    }

    private async Task SaveUsers()
    {
        // The file stream is read only here, at save time, not when the file is chosen.
        UserBulkUploadDto dto = await _userBulkUploadModel.ToDto();
        // The service leaves errors to the caller: no stats means the upload failed.
        _stats = await SystemService.BulkUploadUsers(dto);
        if (_stats is null) {
            Snackbar.Add("Users upload failed", Severity.Error);
        } else {
            Snackbar.Add($"{_stats.UsersAdded} users added", Severity.Success);
        }
    }
}
