/*
 * Drives a company document table. It keeps the parent's document list sorted, hides rows by
 * archive state and search text, and runs per-row actions such as download, archive, unarchive,
 * share, rename and adding the creating company as a contractor. OnParametersSet sorts only when
 * the list or search text differs from the last ones seen. Row actions change the lists in place
 * and mark busy rows in a map keyed by document id. The _selectedDocument, _renamingDocument and
 * dialog fields record which document an open dialog acts on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Companies;
using Portable.Dtos.Contractors;
using Portable.Dtos.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Companies
{
    public partial class DocumentTable
    {
        /// <summary>
        /// The last search text seen. Together with _documents it lets OnParametersSet tell when
        /// the parent passed a new value.
        /// </summary>
        private string _search;
        private SortDirection _nameSortDirection;
        /// <summary>
        /// Newest-first by date added is the starting order, and the order used whenever the search
        /// is empty.
        /// </summary>
        private SortDirection _dateAddedSortDirection = SortDirection.Descending;
        private DownloadFileWrapper _downloadInterop;
        private ConfirmationDialog _confirmArchiveDialog;
        private ShareDocumentDialog _shareDocumentDialog;
        private bool _addContractorDialogVisible;
        private bool _sharedToCompaniesDialogVisible;
        private CompanyNameDto _contractorAutofill;
        private CompanyDocumentDto _selectedDocument;
        private List<CompanyDocumentDto> _documents;
        private List<CompanyDocumentDto> _sourceDocuments;
        private bool _showRenaming;
        private string _renamingName;
        private CompanyDocumentDto _renamingDocument;
        private int _pageSize = 20;
        /// <summary>
        /// Busy flag per document id. An id with no entry counts as not loading.
        /// </summary>
        private Dictionary<long, bool> _isLoadingDocumentId = new Dictionary<long, bool>();

        [Parameter]
        public long CompanyId { get; set; }

        [Parameter]
        public string Search { get; set; }

        [Parameter]
        public EventCallback<string> SearchChanged { get; set; }

        [Parameter]
        public List<CompanyDocumentDto> Documents { get; set; } = new List<CompanyDocumentDto>();

        [Parameter]
        public bool Loading { get; set; }

        [Parameter]
        public long? ForCompanyId { get; set; }

        [Parameter]
        public bool ShowSharedToColumn { get; set; }

        [Parameter]
        public bool ShowOwnedColumn { get; set; }

        [Parameter]
        public bool ShowTypeColumn { get; set; }

        [Parameter]
        public EventCallback OnAddClicked { get; set; }

        [Parameter]
        public bool IsArchivedView { get; set; }

        [Inject]
        private IUserService UserService { get; set; }

        [Inject]
        private IFeatureFlagService FeatureFlagService { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IJSRuntime Js { get; set; }

        [Inject]
        private ICompanyContractorService CompanyContractorService { get; set; }

        [Inject]
        private ICompanyDocumentsService CompanyDocumentsService { get; set; }

        private bool IsLoadingDocument(long id)
        {
            return _isLoadingDocumentId.TryGetValue(id, out var isLoading) && isLoading;
        }

        /// <summary>
        /// Shown only when a target company is set and it differs from CompanyId; a null
        /// ForCompanyId hides the column.
        /// </summary>
        private bool ShowIsSharedColumn
        {
            get
            {
                if (ForCompanyId is null)
                {
                    return false;
                }

                return ForCompanyId != CompanyId;
            }
        }

        private string GetContractorUrl(long fromContractorId)
        {
            return Constants.PageUrls.Community.Contractor(CompanyId, fromContractorId);
        }

        protected override async Task OnInitializedAsync()
        {
            _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);
        }

        protected override void OnParametersSet()
        {
            // Comparison is by reference, so documents changed inside the same list instance do
            // not trigger a re-sort. Documents is then replaced by a newly sorted list, and
            // _documents keeps that list. _sourceDocuments keeps the parent's list, which archive and
            // unarchive change too, so a later re-sort of it keeps those changes.
            if (Documents != _documents)
            {
                _sourceDocuments = Documents;
            }

            // A new search or a new list resets the sort. With search text the rows go by name
            // ascending and the date sort is cleared; without it, by date added descending and the
            // name sort is cleared. For example, typing "inv" orders the rows by name, A to Z.
            if (Search != _search || Documents != _documents)
            {
                // prioritise search based sorting
                if (!string.IsNullOrWhiteSpace(Search))
                {
                    _dateAddedSortDirection = SortDirection.None;
                    _nameSortDirection = SortDirection.Ascending;
                    Documents = Documents.OrderByDirection(_nameSortDirection, d => d.Document.Name).ToList();
                }
                else
                {
                    _nameSortDirection = SortDirection.None;
                    _dateAddedSortDirection = SortDirection.Descending;
                    Documents = Documents.OrderByDirection(_dateAddedSortDirection, d => d.CreatedUtc).ToList();
                }

                _documents = Documents;
                _search = Search;
            }
        }

        /// <summary>
        /// Outside the archived view, documents with a DeletedUtc value are hidden. With search
        /// text, a row stays only if the document name or its added-by text matches.
        /// </summary>
        private bool Filter(CompanyDocumentDto document)
        {
            if (!IsArchivedView)
            {
                if (document.Document.DeletedUtc is not null)
                {
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(Search))
            {
                return true;
            }

            return document.Document.Name.MatchesFilter(Search) ||
                   GetAddedByText(document).MatchesFilter(Search);
        }

        /// <summary>
        /// Documents from another company show that company's name; documents this company created
        /// show the creating user's full name.
        /// </summary>
        private string GetAddedByText(CompanyDocumentDto document)
        {
            if (document.CreatedByCompany.Id != CompanyId)
            {
                return document.CreatedByCompany.Name;
            }

            return document.CreatedByUser.GetFullName();
        }

        /// <summary>
        /// Compares dates only, so a document that expires today is not yet expired. A null expiry
        /// makes the comparison false, so that row gets an empty class. For example, an expiry of
        /// yesterday gives "is-expired".
        /// </summary>
        private string RowClass(CompanyDocumentDto dto, int rowNumber)
        {
            var expiryUtc = dto.ExpiryUtc?.Date;
            var today = DateTime.UtcNow.Date;

            if (expiryUtc < today)
            {
                return "is-expired";
            }

            return "";
        }

        /// <summary>
        /// The row stays busy for the whole download. When the service returns null, no file is
        /// downloaded and the flag is still cleared.
        /// </summary>
        private async Task DownloadDocument(CompanyDocumentDto document)
        {
            _isLoadingDocumentId[document.Id] = true;

            var file = await CompanyDocumentsService.GetCompanyDocumentFile(document.Id);
            if (file is not null)
            {
                await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
            }

            _isLoadingDocumentId[document.Id] = false;
        }

        private async Task ArchiveDocument(CompanyDocumentDto document)
        {
            // The row is marked busy before the confirmation opens, so it stays busy while the
            // user decides, and the flag is cleared on No as well.
            _isLoadingDocumentId[document.Id] = true;

            var confirmation = await _confirmArchiveDialog.Show();
            if (confirmation != ConfirmationDialog.DialogResult.Yes)
            {
                _isLoadingDocumentId[document.Id] = false;
                return;
            }

            // Re-renders after confirmation so the busy state shows during the archive call.
            await InvokeAsync(StateHasChanged);
            var updatedDocument = await CompanyDocumentsService.ArchiveDocument(document.Id);

            if (updatedDocument is not null)
            {
                // The archived copy replaces the original at the same index in the displayed list
                // and in the parent's list, so a later re-sort of the parent's list keeps it. The
                // parent's index is checked for -1 because that list may not hold this object.
                Documents[Documents.IndexOf(document)] = updatedDocument;
                var sourceIndex = _sourceDocuments.IndexOf(document);
                if (sourceIndex >= 0)
                {
                    _sourceDocuments[sourceIndex] = updatedDocument;
                }
                Snackbar.Add($"{Resource.Archived}", Severity.Success);
            }
            
            _isLoadingDocumentId[document.Id] = false;
        }

        private async Task UnarchiveDocument(CompanyDocumentDto document)
        {
            _isLoadingDocumentId[document.Id] = true;

            var updatedDocument = await CompanyDocumentsService.UnarchiveDocument(document.Id);
            if (updatedDocument is not null)
            {
                // Unarchived documents leave this view: they are removed from both lists rather
                // than replaced.
                Documents.Remove(document);
                _sourceDocuments.Remove(document);
                Snackbar.Add($"{Resource.Unarchived}", Severity.Success);
            }

            _isLoadingDocumentId[document.Id] = false;
        }

        /// <summary>
        /// Appends the newly shared companies to the document's own list, so the share checks and
        /// the shared column see them without a reload.
        /// </summary>
        private void OnDocumentShared((CompanyDocumentDto Document, List<CompanyNameDto> CompaniesSharedWith) result)
        {
            var (doc, companiesSharedWith) = result;
            doc.SharedToCompanies.AddRange(companiesSharedWith);
        }

        private void OpenSharedToCompaniesFor(CompanyDocumentDto document)
        {
            _selectedDocument = document;
            _sharedToCompaniesDialogVisible = true;
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Pre-fills the add-contractor dialog with the company that created the document and
        /// remembers the document for that dialog.
        /// </summary>
        private void AddContractorClicked(CompanyDocumentDto documentDto)
        {
            _contractorAutofill = new CompanyNameDto
                                  {
                                      Id = documentDto.CreatedByCompany.Id,
                                      Name = documentDto.CreatedByCompany.Name
                                  };

            _selectedDocument = documentDto;
            _addContractorDialogVisible = true;
        }

        /// <summary>
        /// Every listed document from the same creating company gets the new contractor id, not
        /// just the clicked one, so all their contractor links point to it.
        /// </summary>
        private void ContractorAdded((CompanyDocumentDto, ContractorDto) result)
        {
            var (companyDocument, contractor) = result;
            companyDocument.FromContractorId = contractor.Id;

            foreach (var doc in Documents.Where(d => d.CreatedByCompany.Id == companyDocument.CreatedByCompany.Id))
            {
                doc.FromContractorId = contractor.Id;
            }

            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// A proxy company other than this one replaces _contractorAutofill; otherwise whatever
        /// that field already holds is passed on. The dialog is opened without awaiting.
        /// </summary>
        private void ShareDocumentClicked(CompanyDocumentDto documentDto)
        {
            if (documentDto.ForProxyCompany.CompanyId is not null && documentDto.ForProxyCompany.CompanyId != CompanyId)
            {
                _contractorAutofill = new CompanyNameDto
                                      {
                                          Id = documentDto.ForProxyCompany.CompanyId.Value,
                                          Name = documentDto.ForProxyCompany.Name
                                      };
            }

            _shareDocumentDialog.OpenFor(documentDto, _contractorAutofill).FireForgetSafely();
        }

        private bool CompanyOwnsDocument(CompanyDocumentDto documentDto)
        {
            return documentDto.CreatedByCompany.Id == CompanyId;
        }

        private bool DocumentHasBeenSharedToForCompany(CompanyDocumentDto documentDto)
        {
            return documentDto.SharedToCompanies.Any(c => c.Id == ForCompanyId);
        }

        /// <summary>
        /// Only the owner can share. Sharing is always allowed when ForCompanyId is the owning
        /// company; otherwise only while the document is not yet shared with ForCompanyId.
        /// </summary>
        private bool DocumentCanBeShared(CompanyDocumentDto documentDto)
        {
            if (!CompanyOwnsDocument(documentDto))
            {
                return false;
            }

            if (CompanyId == ForCompanyId)
            {
                return true;
            }

            return !DocumentHasBeenSharedToForCompany(documentDto);
        }
        
        /// <summary>
        /// Documents owned by other companies count as shared; owned ones count as shared only when
        /// shared with ForCompanyId.
        /// </summary>
        private bool IsDocumentShared(CompanyDocumentDto document)
        {
            if (!CompanyOwnsDocument(document))
            {
                return true;
            }
            
            return DocumentHasBeenSharedToForCompany(document);
        }

        /// <summary>
        /// Clearing _search makes the next OnParametersSet see a changed search. The parameterless
        /// InvokeAsync sends the default string, null, to the parent.
        /// </summary>
        private void ClearSearch()
        {
            _search = null;
            SearchChanged.InvokeAsync();
        }

        /// <summary>
        /// Opens the rename dialog filled in with the current name and remembers which document it
        /// renames.
        /// </summary>
        private void ShowRenameDialog(CompanyDocumentDto documentDto)
        {
            _renamingName = documentDto.Document.Name;
            _renamingDocument = documentDto;
            _showRenaming = true;
        }

        /// <summary>
        /// The new name is written onto the remembered document's own object, so its row shows the
        /// name at once.
        /// </summary>
        private void OnRename(string newName)
        {
            _renamingName = newName;
            _renamingDocument.Document.Name = _renamingName;
            InvokeAsync(StateHasChanged);
        }
    }
}
