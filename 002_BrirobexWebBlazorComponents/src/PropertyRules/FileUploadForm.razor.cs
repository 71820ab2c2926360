/*
 * Edits one file entry of a property-rules form through the IEditableFileUploadModel passed in.
 * Choosing, clearing or redescribing a file writes straight into that model and then raises
 * FormChanged so the parent learns of the edit. Deletion hands the same model back to the parent
 * through OnDelete.
 */
using Microsoft.AspNetCore.Components;
using System.IO;
using BriroBex.Portable.Common.Constants;
using Microsoft.AspNetCore.Components.Forms;
using System.Linq;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.PropertyRules
{
    public partial class FileUploadForm : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Parameter] public int FileNumber { get; set; }
        [Parameter] public IEditableFileUploadModel File { get; set; }
        [Parameter] public EventCallback<IEditableFileUploadModel> OnDelete { get; set; }
        [Parameter] public EventCallback FormChanged { get; set; }

        public string FileDescription
        {
            get => File.FileDescription;
            set
            {
                // Only a real change writes the model and raises FormChanged, so binding the same
                // text again notifies nobody.
                if (value != File.FileDescription)
                {
                    File.FileDescription = value;
                    FormChanged.InvokeAsync();
                }
            }
        }

        private void UploadFiles(InputFileChangeEventArgs e)
        {
            // A rejected file leaves the model untouched, because IsValidFile has already shown
            // the reason in a snackbar.
            if (IsValidFile(e.File))
            {
                File.FileObject = e.File;
                File.FileId = e.File.Name;
                File.FileLink = null;
                FormChanged.InvokeAsync();
            }
        }


        public bool IsValidFile(IBrowserFile file)
        {
            // 20971520 bytes is 20 × 1024 × 1024, matching the 20 put into the warning. Size is
            // checked first, so an oversized file with a bad extension reports only the size.
            if (file.Size > 20971520)
            {
                Snackbar.Add(string.Format(Resource.PropertyRulesFileSizeWarning, 20), Severity.Error);
                return false;
            }

            // Lower-casing the name first means "Plan.PDF" is looked up as ".pdf".
            if (!PropertyRulesConstants.AcceptedExtensions.Contains(Path.GetExtension(file.Name.ToLower())))
            {
                Snackbar.Add(Resource.PropertyRulesFileTypeWarning, Severity.Error);
                return false;
            }

            return true;
        }

        private void ClearFile()
        {
            File.FileObject = null;
            File.FileId = "";
            File.FileLink = null;
            FormChanged.InvokeAsync();
        }

        private void OnDeleteClicked()
        {
            OnDelete.InvokeAsync(File);
        }
    }
}
