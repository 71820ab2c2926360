/*
 * A bulk property upload component that checks a chosen file for size and a .csv extension and
 * shows any problem in the snackbar. A file that passes is stored, together with the connection
 * type, in a BulkUploadModel. Saving turns that model into a DTO, sends it through the maintenance
 * service and shows success or failure. Uploading stays disabled while the model's CompanyId is 0.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Extensions;
using System.IO;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Inputs.Uploads;
/// <summary>
/// UploadBulkProperties.razor code
/// </summary>
public partial class UploadBulkProperties : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private ISystemMaintenanceService SystemService { get; set; } = null!;

    private BulkUploadModel _bulkUploadModel = new();

    [Parameter]
    public CompanyFarmConnectionType Type { get; set; }

    private static readonly string[] _acceptedExtensions = [".csv"];

    private bool UploadDisabled => _bulkUploadModel.CompanyId == 0;

    private void UploadProperties(InputFileChangeEventArgs e)
    {
        // An invalid file leaves the earlier FileUploadModel and connection type unchanged.
        if(IsValidFile(e.File, Snackbar)) {
            _bulkUploadModel.ConnectionType = Type;
            _bulkUploadModel.FileUploadModel = new FileUploadModel
            {
                FileObject = e.File, 
                FileId = e.File.Name
            };
        } 
    }

    /// <summary>
    /// Also checks the users bulk upload's file.
    /// </summary>
    internal static bool IsValidFile(IBrowserFile file, ISnackbar snackbar)
    {
        // Size is checked before the extension, so an oversized file with the wrong extension
        // reports only the size message.
        if (file.Size > 20971520L) {
            snackbar.Add($"Please choose a file that is smaller than {FileConstants.MaxFileSizeMbText}.", Severity.Error);
            return false;
        }
        // The extension comparison ignores case, so a name ending in ".CSV" passes this check.
        var ext = Path.GetExtension(file.Name);
        if (!_acceptedExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase)) {
            snackbar.Add($"Invalid file type, only support {string.Join(", ", _acceptedExtensions)} file", Severity.Error);
            return false;
        }
        // Internal and static, so other code in the assembly can reuse the check with its own
        // snackbar and no component instance.
        return true;
    }


    private async Task SaveProperties()
    {
        BulkUploadDto dto = await _bulkUploadModel.ToDto();
        var result = await SystemService.BulkUpload(dto);
        // Only the service's boolean result picks the message, so any false result shows the
        // upload-file prompt, whatever the cause.
        if (result) {
            Snackbar.Add("Enqueueing new properties", Severity.Success);
        } else {
            Snackbar.Add($"Please upload file", Severity.Error);
        }
    }
}
