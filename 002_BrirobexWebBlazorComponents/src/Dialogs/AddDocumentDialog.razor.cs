/*
 * Drives a dialog where the user picks a file, names it and may set an expiry date, then uploads
 * it as a company document. Each change of IsVisible resets the form state, so every showing
 * starts with a fresh model and no warning. FileAdded screens the file's extension, and
 * SaveChanges checks the form locally before building the upload request. SaveChanges then reports
 * the created document through DocumentAdded and closes the dialog through IsVisibleChanged. Local
 * checks and server error codes both end up in _warningText.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Portable.Dtos.CompanyDocuments;
using System.IO;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class AddDocumentDialog
    {
        [Inject] private ICompanyService CompanyService { get; set; }
        [Inject] private ICompanyDocumentsService CompanyDocumentsService { get; set; }

        [Parameter]
        public long CreatingCompanyId { get; set; }

        [Parameter]
        public long? ForProxyCompanyId { get; set; }
       
        /// <summary>
        /// Reset runs only when the value actually changes, so both opening and closing discard the
        /// previous model and warning.
        /// </summary>
        [Parameter]
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (value != _isVisible)
                {                  
                    Reset();
                    _isVisible = value;
                }
            }
        }

        [Parameter]
        public EventCallback<CompanyDocumentDto> DocumentAdded { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        private bool _isVisible;

        private string _warningText = "";

        private ICompanyDocumentModel _newDocument;

        [Parameter]
        public bool Loading { get; set; }

        private void ClearExpiryDateClicked()
        {
            _newDocument.ExpiryDate = null;
        }

        private void ClearFile()
        {
            _newDocument.File = null;
        }

        private void FileAdded(InputFileChangeEventArgs e)
        {
            // For "Report.PDF" the name is lowercased, the extension ".pdf" is taken and the dot
            // is trimmed, leaving "pdf" to match. A rejected file leaves any previously accepted
            // file in place.
            if (!CompanyDocumentsConstants.AcceptedExtensions.Contains(Path.GetExtension(e.File.Name.ToLower()).Trim('.')))
            {
                _warningText = Resource.CompanyDocumentsWrongFileTypeWarning;
            }
            else
            {
                _newDocument.File = e.File;
                _warningText = "";
            }
        }

        private async Task SaveChanges()
        {
            // The checks below run in order, and only the first failing one sets a warning.
            _warningText = "";

            if(_newDocument.File == null)
            {
                _warningText = Resource.CompanyDocumentsFileNotAddedWarning;
                return;
            }

            if (string.IsNullOrWhiteSpace(_newDocument.DocumentName))
            {
                _warningText = Resource.CompanyDocumentsNameNotEnteredWarning;
                return;
            }

            // 20971520 is 20 × 1024 × 1024 bytes, which matches the 20 passed into the warning
            // text.
            if(_newDocument.File.Size > 20971520L)
            {
                _warningText = string.Format(Resource.CompanyDocumentFileTooLargeWarning, 20);
                return;
            }

            // An invalid model returns without setting any warning text.
            if (!_newDocument.IsValid)
            {
                return;
            }

            Loading = true;

            // The proxy id is looked up from the creating company only when no ForProxyCompanyId
            // parameter was supplied.
            var proxyCompanyId = ForProxyCompanyId ?? await CompanyService.GetProxyCompanyIdFromCompanyId(CreatingCompanyId);

            // FileType keeps the file name's original case, unlike the lowercased extension check
            // in FileAdded.
            var dto = new CreateCompanyDocumentDto
            {
                ForProxyCompanyId = proxyCompanyId,
                Name = _newDocument.DocumentName,
                Data = await _newDocument.File.PopulateFile(),
                ExpiryUtc = _newDocument.ExpiryDate,
                FileType = Path.GetExtension(_newDocument.File.Name).Trim('.')
            };

            var response = await CompanyDocumentsService.CreateCompanyDocument(CreatingCompanyId, dto);

            if(response.ErrorCodes.Any())
            {
                // If several error codes come back, the file-size warning takes precedence over
                // the document-limit warning.
                if (response.ErrorCodes.Contains(ErrorCode.FileSizeTooLarge))
                {
                    _warningText = string.Format(Resource.CompanyDocumentFileTooLargeWarning, 20);
                }
                else if (response.ErrorCodes.Contains(ErrorCode.CompanyDocumentLimitReached))
                {
                    _warningText = Resource.CompanyDocumentMaxCapacityReachedWarning;
                }
                else 
                {
                    _warningText = Resource.UnknownErrorOccurred;
                }
                Loading = false;
                return;
            }

            var uploadedDocument = response.Content;
            await DocumentAdded.InvokeAsync(uploadedDocument);
            Loading = false;

            // Setting the field directly skips the setter, so no Reset happens here. The model is
            // replaced only when visibility next changes.
            _isVisible = false;
            await IsVisibleChanged.InvokeAsync(false);
        }

        private void Reset()
        {
            _warningText = "";
            _newDocument = new CompanyDocumentModel();
        }
    }
}
