/*
 * Code-behind for the invite page. On start it checks that the logged-in user has an active OSI
 * company, loads page settings, then loads the company's properties and invite recipients and
 * folds them into one model per contact email for the layout to render. Handlers for invite,
 * invite all, delete, edit, upload and report download change page fields, call the property,
 * suggestion and user services, and reload or update _contacts before asking for a re-render.
 * GetInvitedStatusForContact derives each contact's invite state, which drives the row label, the
 * status sort and the invite-all count.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using MudBlazor;
using Portable.Dtos;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Osi
{
    [Route("/invite/osi")]
    public partial class InvitePage
    {
        /// <summary>
        /// Rows per page handed to the table; the pager's page count is also based on it.
        /// </summary>
        private readonly int _pageSize = 10;

        private List<OsiPropertyContactModel> _contacts = new();
        private List<OsiPropertyOrSuggestedPropertyDto> _properties = new();
        private bool _loading;
        private MudTable<OsiPropertyContactModel>? _table;

        private string _searchString = "";
        private string? _industryIdName;

        private bool _isConfirmDeleteVisible;
        private bool _isUploadOsiPropertiesDialogVisible;
        private OsiPropertyOrSuggestedPropertyDto? _propertyToDelete;
        private bool _isDeleting;

        private long _companyId;
        private bool _showLoadingOverlay;

        private SuggestedPropertyDto? _editingDto;
        private bool _isEditing;
        private bool _downloading;
        private DownloadFileWrapper _downloadInterop;

        /// <summary>
        /// Number of contacts in the Invite state. The invite-all subheading, the button's disabled
        /// rule and OnInviteAllClicked all read it.
        /// </summary>
        private int InviteAllCount => _contacts?.Count(item => GetInvitedStatusForContact(item) == InvitedStatus.Invite) ?? 0;

        private ConfirmationDialog _inviteAllDialog;

        private string InviteAllSubheading =>
            InviteAllCount.FormatCountWithPluralisation(Resource.InviteAllDescriptionFormatSingular, Resource.InviteAllDescriptionFormatPlural);

        private bool _inviteNotApplicableDialogVisible;
        private DateTime _nextAvailableResendUtc;
        private bool _isInvalidSlugDialogVisible;
        private bool _isInvalidSetupDialogVisible;
        /// <summary>
        /// True when the industry id or the record-movement prompt title is blank. UploadClicked
        /// checks it to block uploading.
        /// </summary>
        private bool _isSetupIncomplete;

        /// <summary>
        /// When this is null or blank, Invite and OnInviteAllClicked stop and show the invalid-slug
        /// dialog instead of sending.
        /// </summary>
        private string? _inviteEmailSlug;

        [Inject]
        private IJSRuntime Js { get; set; } = default!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;

        [Inject]
        private NavigationManager NavManager { get; set; } = default!;

        [Inject]
        private IUserService UserService { get; set; } = default!;

        [Inject]
        private ISuggestedPropertyService SuggestedPropertyService { get; set; } = default!;

        [Inject]
        private IMonitoredPropertiesService PropertiesService { get; set; } = default!;

        [Inject]
        private IMonitorService MonitorService { get; set; } = default!;

        private bool DisableSearch => _loading || _downloading || HasNoContacts;

        private bool DisableDownloadReportButton => _loading || _downloading || HasNoContacts;

        private bool DisableInviteAllButton => _loading || _downloading || HasNoContacts || InviteAllCount == 0;

        private bool HasNoContacts => _contacts.Count == 0;

        protected override async Task OnInitializedAsync()
        {
            // Raised first so the layout shows the table's loading bar rather than the empty state
            // while the calls below run.
            _loading = true;

            var user = await UserService.GetLoggedInUserAsync(false);

            // Users without an active OSI company are sent home before anything is loaded.
            if (user is null || user.ActiveCompanyId is null || !user.IsActiveCompanyOsi)
            {
                NavManager.NavigateToHome();
                return;
            }
            else
            {
                _companyId = user.ActiveCompanyId.Value;

                var pageContent = await MonitorService.GetPageContent(_companyId);
                _industryIdName = pageContent.AppOsiDetailsDto.IndustryId;
                _inviteEmailSlug = pageContent.InviteEmailSlug;
                _isSetupIncomplete = string.IsNullOrWhiteSpace(pageContent.AppOsiDetailsDto.IndustryId) ||
                                     string.IsNullOrWhiteSpace(pageContent.AppOsiDetailsDto.PromptRecordMovementTitle);
                await LoadTableData();

                // A search query parameter pre-fills the search box. For example, ?search=smith
                // sets _searchString to "smith", so the table opens already filtered.
                var query = QueryHelpers.ParseQuery(NavManager.ToAbsoluteUri(NavManager.Uri).Query);
                if (query.TryGetValue("search", out var search))
                {
                    _searchString = search!;
                }
                
                // Created last; GetReport uses this wrapper to hand the report bytes to the
                // browser.
                _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);
            }

            _loading = false;
        }

        private async Task LoadTableData()
        {
            // Properties are fetched with forceRefresh so that reloads after an upload, edit or
            // delete see current data. _contacts is then rebuilt from scratch, which replaces the
            // models along with their open and sending flags.
            _properties = await PropertiesService.GetMonitoredOrSuggestedProperties(_companyId, forceRefresh: true);
            var contactDtos = await PropertiesService.GetInviteRecipients(_companyId);

            _contacts = GetContactModelsFromDtos(contactDtos, _properties);
        }

        private List<OsiPropertyContactModel> GetContactModelsFromDtos(List<InviteRecipientDto> contactDtos,
            List<OsiPropertyOrSuggestedPropertyDto> propertyDtos)
        {
            // Keeps one recipient per email address: the one with the latest invite send time. For
            // example, two rows for the same address sent on different days collapse into the
            // later one.
            var invitedContactsDictionary = contactDtos
                .GroupBy(p => p.EmailAddress)
                .ToDictionary(c => c.Key, c => c.MaxBy(dto => dto?.LatestInviteSendTimeUtc));

            // Builds one contact model per distinct ContactEmail among the properties, so a
            // contact gets a row only if it owns at least one property. Recipients with no
            // property produce no row.
            var unverifiedContacts = propertyDtos.GroupBy(p => p.ContactEmail, p => p,
                (key, g) =>
                {
                    var osiPropertyOrSuggestedPropertyDtos = g.ToList();

                    var contactModel = new OsiPropertyContactModel
                    {
                        Email = osiPropertyOrSuggestedPropertyDtos.FirstOrDefault()?.ContactEmail,
                        PhoneNumber = osiPropertyOrSuggestedPropertyDtos.Select(p => p.ContactPhoneNumber).FirstOrDefault(p => !string.IsNullOrWhiteSpace(p)),
                        Properties = osiPropertyOrSuggestedPropertyDtos
                    };

                    // A blank key is never looked up, so a group without an email always starts
                    // with HasSent false.
                    if (!string.IsNullOrWhiteSpace(key) &&
                        invitedContactsDictionary.TryGetValue(key, out var contact))
                    {
                        contactModel.LastInvitedUtc = contact.LatestInviteSendTimeUtc;
                        contactModel.HasSent = true;
                    }

                    return contactModel;
                }).ToList();

            return unverifiedContacts;
        }

        private void PageChanged(int pageNum)
        {
            // MudPagination counts pages from 1, while the table's page index starts at 0.
            _table!.NavigateTo(pageNum - 1);
        }

        private bool Filter(OsiPropertyContactModel contact)
        {
            // A blank search matches every row. A match on the contact's own email or phone marks
            // the flag true. Otherwise the flag is cleared and the row is kept only if one of its
            // properties matches; for example, a street found only in a property address keeps the
            // row with the flag false.
            if (string.IsNullOrWhiteSpace(_searchString) || contact.Email.MatchesFilter(_searchString)
                                                         || contact.PhoneNumber.MatchesFilter(_searchString))
            {
                contact.SearchMatchesOnContact = true;
                return true;
            }

            contact.SearchMatchesOnContact = false;

            // search by property address, industry id or name
            return contact.Properties.Any(p =>
                p.Name.MatchesFilter(_searchString) ||
                p.Address.MatchesFilter(_searchString) ||
                p.IndustryId.MatchesFilter(_searchString));
        }

        private void OpenConfirmDelete(OsiPropertyOrSuggestedPropertyDto propertyToDelete)
        {
            // Only records the target and shows the dialog; the dialog's action then calls Delete
            // with this stored property. This runs from a child table's Action, so the re-render
            // is requested through InvokeAsync.
            _propertyToDelete = propertyToDelete;
            _isConfirmDeleteVisible = true;
            InvokeAsync(StateHasChanged);
        }

        private async Task Delete(OsiPropertyOrSuggestedPropertyDto propertyToDelete)
        {
            _isDeleting = true;

            var loggedInUser = await UserService.GetLoggedInUserAsync(false);

            if (loggedInUser?.ActiveCompanyId is null)
            {
                NavManager.NavigateToHome();
                return;
            }

            var success = false;

            // Real properties are deleted through the monitored-properties service by id list.
            // Suggestions go through the suggestion service using the same id field.
            if (propertyToDelete.IsRealProperty)
            {
                var loggedInUser1 = loggedInUser;
                var dtos = new List<long>() { propertyToDelete.PropertyIdOrSuggestionId };
                success = await PropertiesService.DeleteMonitoredProperties(loggedInUser1.ActiveCompanyId.Value, dtos);
            }
            else
            {
                var dto = new DeleteSuggestedPropertyDto()
                {
                    SuggestedPropertyId = propertyToDelete.PropertyIdOrSuggestionId,
                    CompanyId = loggedInUser.ActiveCompanyId.Value
                };
                success = await SuggestedPropertyService.DeletedSuggestedProperty(dto);
            }

            _isDeleting = false;

            // On success the table reloads under the loading bar and then the dialog closes. On
            // failure the dialog stays open with an error message.
            if (success)
            {
                _loading = true;
                await InvokeAsync(StateHasChanged);
                await LoadTableData();
                _loading = false;
                Snackbar.Add(Resource.SuccessfullyDeleted, Severity.Success);
                _isConfirmDeleteVisible = false;
                await InvokeAsync(StateHasChanged);
            }
            else
            {
                Snackbar.Add(Resource.DeletionFailed, Severity.Error);
            }
        }
        
        /// <summary>
        /// The status column sorts by these values, so their order sets the sort order.
        /// </summary>
        private enum InvitedStatus
        {
            Invite,
            Resend,
            Accepted,
        }

        private async Task Invite(OsiPropertyContactModel contact)
        {
            if (string.IsNullOrWhiteSpace(_inviteEmailSlug))
            {
                _isInvalidSlugDialogVisible = true;
                return;
            }
            
            // Resends are limited to one per two days. For example, if the last send was 30 hours
            // ago, the dialog opens with the next allowed time set to that send plus 48 hours, and
            // nothing is sent.
            if (contact.HasSent && contact.LastInvitedUtc is not null &&
                contact.LastInvitedUtc > DateTime.UtcNow.AddDays(-2))
            {
                _nextAvailableResendUtc = ((DateTime)contact.LastInvitedUtc).AddDays(2);
                _inviteNotApplicableDialogVisible = true;
                return;
            }
            
            // Every model with this email is flagged as sending before the single-address request.
            // All of them are updated together when it returns; on failure they only lose the
            // sending flag.
            foreach (var c in _contacts.Where(c => c.Email == contact.Email))
            {
                c.IsSending = true;
                await InvokeAsync(StateHasChanged);
            }

            var emails = new List<string> { contact.Email };

            var succeeded = await PropertiesService.PostInvitesToMonitoredPropertyContacts(_companyId, emails);

            foreach (var c in _contacts.Where(c => c.Email == contact.Email))
            {
                c.IsSending = false;
                if (succeeded)
                {
                    c.LastInvitedUtc = DateTime.UtcNow;
                    c.HasSent = true;
                    Snackbar.Add(string.Format(Resource.SuccessfullyInvitedContactFormat, c.Email), Severity.Success);
                }
                await InvokeAsync(StateHasChanged);
            }
        }

        private async Task OnInviteAllClicked()
        {
            if (string.IsNullOrWhiteSpace(_inviteEmailSlug))
            {
                _isInvalidSlugDialogVisible = true;
                return;
            }
            
            if (InviteAllCount == 0)
            {
                Snackbar.Add(Resource.AllUsersAlreadyInvited, Severity.Error);
                return;
            }

            // Waits for the user's choice in the confirmation dialog; only Yes goes on to send.
            var result = await _inviteAllDialog.Show();

            if (result == ConfirmationDialog.DialogResult.Yes)
            {
                await InviteAll();
            }
        }

        private async Task InviteAll()
        {
            _showLoadingOverlay = true;

            // The eligible emails are collected into toInvite before sending. Later status changes
            // therefore don't change who is invited, and only these rows are updated afterwards.
            var toInvite = new List<string>();

            foreach (var c in _contacts.Where(item => GetInvitedStatusForContact(item) == InvitedStatus.Invite))
            {
                toInvite.Add(c.Email);
                c.IsSending = true;
            }

            await InvokeAsync(StateHasChanged);

            if (toInvite.Count == 0)
            {
                _showLoadingOverlay = false;
                Snackbar.Add(Resource.AllUsersAlreadyInvited, Severity.Error);
                return;
            }

            // The send races a 10-second delay. If the delay wins, the invites are reported as
            // queued and the rows are still marked as sent. If the send finishes first, its result
            // decides the outcome.
            var timeout = Task.Delay(1000 * 10); // 10 seconds
            var sendInvites = Task.Run(() => PropertiesService.PostInvitesToMonitoredPropertyContacts(_companyId, toInvite));

            await Task.WhenAny(timeout, sendInvites);

            if (sendInvites.IsCompleted)
            {
                // When the call returns false the sending flags are cleared and the overlay is
                // removed; the service has already raised the error.
                if (await sendInvites)
                {
                    UpdateButtonToBeResend(toInvite);
                    _showLoadingOverlay = false;
                    Snackbar.Add(Resource.SuccessfullyInvitedContacts, Severity.Success);
                    await InvokeAsync(StateHasChanged);
                }
                else
                {
                    foreach (var c in _contacts.Where(i => toInvite.Contains(i.Email)))
                    {
                        c.IsSending = false;
                    }
                    _showLoadingOverlay = false;
                    await InvokeAsync(StateHasChanged);
                }
            }
            else if (timeout.IsCompleted)
            {
                UpdateButtonToBeResend(toInvite);
                _showLoadingOverlay = false;
                Snackbar.Add(Resource.QueuingInviteEmails, Severity.Info);
                await InvokeAsync(StateHasChanged);
            }
            else
            {
                _showLoadingOverlay = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        private void UpdateButtonToBeResend(List<string> toInvite)
        {
            // Marks the contacts as just sent. This turns their status to Resend and starts the
            // two-day resend window that Invite checks.
            foreach (var contact in _contacts.Where(i => toInvite.Contains(i.Email)))
            {
                contact.IsSending = false;
                contact.LastInvitedUtc = DateTime.UtcNow;
                contact.HasSent = true;
            }
        }

        private void Edit(OsiPropertyOrSuggestedPropertyDto dto)
        {
            // Only suggestions can be edited here, so a real property is ignored. A suggestion is
            // copied into the SuggestedPropertyDto that the edit panel binds to.
            if (dto.IsRealProperty)
            {
                return;
            }

            var editingDto = new SuggestedPropertyDto
            {
                Id = dto.PropertyIdOrSuggestionId,
                SuggestingCompanyId = _companyId,
                Email = dto.ContactEmail,
                Phone = dto.ContactPhoneNumber,
                PropertyAddress = dto.Address,
                PropertyName = dto.Name,
                Latitude = dto.Lat,
                Longitude = dto.Lng,
                IndustryId = dto.IndustryId
            };

            _editingDto = editingDto;
            _isEditing = true;
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Async void because it is handed to the edit panel as an Action.
        /// </summary>
        private async void CloseEditSuggestedProperty()
        {
            _isEditing = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Called by the edit panel after a save. It reloads the table under the loading bar, then
        /// shows the saved message.
        /// </summary>
        private async void UpdateAfterSaved()
        {
            _loading = true;
            await InvokeAsync(StateHasChanged);
            await LoadTableData();
            Snackbar.Add(Resource.Saved, Severity.Success);
            _loading = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// A contact with every property enabled is Accepted whatever its invite history; for
        /// example, 2 of 2 enabled is Accepted. With 1 of 2 enabled, the status is Resend if an
        /// invite was sent and Invite if not. A null contact counts as Invite.
        /// </summary>
        private InvitedStatus GetInvitedStatusForContact(OsiPropertyContactModel? contact)
        {
            if (contact is null)
            {
                return InvitedStatus.Invite;
            }

            if (contact.EnabledPropertiesCount == contact.Properties.Count)
            {
                return InvitedStatus.Accepted;
            }

            if (contact.HasSent)
            {
                return InvitedStatus.Resend;
            }

            return InvitedStatus.Invite;
        }
        
        private async Task GetReport()
        {
            // _downloading disables the header buttons and search box and shows the report
            // button's spinner.
            _downloading = true;

            var filters = new InvitesReportFilterDto()
            {
                SearchText = _searchString,
            };

            // The report is filtered by the current search text. The finally block clears
            // _downloading so the controls re-enable even if the request throws. The downloaded
            // message is added only when no exception escapes.
            try
            {
                FileDto? fileInfo = await PropertiesService.GetInvitesReport(_companyId, filters);
                if (fileInfo is not null)
                {
                    await _downloadInterop.DownloadAs(fileInfo.FileName, fileInfo.Bytes);
                }
            }
            finally
            {
                _downloading = false;
                await InvokeAsync(StateHasChanged);
            }

            Snackbar.Add(Resource.Downloaded, Severity.Success);
        }

        private void UploadClicked()
        {
            // Upload is blocked by the setup dialog until both the industry id and the prompt
            // title are set.
            if (_isSetupIncomplete)
            {
                _isInvalidSetupDialogVisible = true;
                return;
            }
            
            _isUploadOsiPropertiesDialogVisible = true;
        }
    }
}
