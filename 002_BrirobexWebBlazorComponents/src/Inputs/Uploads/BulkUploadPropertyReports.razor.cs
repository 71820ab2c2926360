/*
 * A panel that lists bulk-upload report archives by filename and downloads the one the user picks.
 * Initialization creates the JS download wrapper and loads the filenames, clearing _loading at the
 * end. Download fetches the selected file from the maintenance service, hands its name and bytes
 * to the wrapper and reports the outcome in a snackbar.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Inputs.Uploads
{
    public partial class BulkUploadPropertyReports : ComponentBase
    {
        private bool _loading = true;
        private List<string> _zipNames = new();

        private string _selectFileToDownload;
        private DownloadFileWrapper _downloadInterop;

        /// <summary>
        /// The download action stays disabled until a non-blank filename is selected.
        /// </summary>
        private bool DownloadDisabled =>
            string.IsNullOrWhiteSpace(_selectFileToDownload);

        protected override async Task OnInitializedAsync()
        {
            _loading = true;

            _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);

            var response = await SystemService.GetBulkUploadReportFilenames();
            // A missing list becomes empty so the view can enumerate it.
            _zipNames = response.Filenames ?? new List<string>();

            _loading = false;
        }

        private async Task Download()
        {
            var file = await SystemService.DownloadBulkUploadReport(_selectFileToDownload);

            // A null result from the service takes the error branch.
            if (file is not null)
            {
                await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
                Snackbar.Add("Downloading", Severity.Success);
            }
            else
            {
                Snackbar.Add("Can't download because no file is selected.", Severity.Error);
            }
        }

        [Inject]
        private IJSRuntime Js { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private ISystemMaintenanceService SystemService { get; set; }
    }
}
