/*
 * Renders a company's contractors as a sortable, searchable MudBlazor table, built by hand through
 * RenderTreeBuilder instead of Razor markup. BuildRenderTree first emits two dialogs, a
 * resend-not-allowed notice and a removal confirmation, and then the StandardTable whose header,
 * row and empty-state fragments come from the private Render methods. The contractor list, search
 * text and loading flag come from the parent; row clicks navigate to the contractor's page. The
 * remove action and the resend-invite action call the contractor service, then update the shared
 * ContractorDto objects or the parent's list in place so the next render shows the change.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Xml.Linq;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Contractors;
using Portable.Dtos.Extensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Badges;

namespace Brirobex.WebBlazor.Components.Contractors
{
    /// <summary>
    /// Component parameters drive what is shown, while the three private fields below hold dialog
    /// state that persists between renders.
    /// </summary>
    public class ContractorsTable : ComponentBase
    {
        private const string TrashIcon = "icon-trash-01";
        private const string SearchIcon = "icon-search-sm";
        /// <summary>
        /// SVG path markup, unlike the icon-class names above, passed as the StartIcon of the
        /// add-contractor button.
        /// </summary>
        private const string AddIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>";

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;
        
        /// <summary>
        /// Used only by SendInvite; removal goes through ContractorsService below, which is
        /// injected with the same interface type.
        /// </summary>
        [Inject]
        private ICompanyContractorService CompanyContractorService { get; set; } = null!;

        [Inject] 
        private NavigationManager NavigationManager { get; set; } = null!;
        
        [Inject]
        private ICompanyContractorService ContractorsService { get; set; } = null!;

        
        [Parameter] 
        public long CompanyId { get; set; }
        
        /// <summary>
        /// The parent's list instance is used directly, so RemoveContractorClicked removes items
        /// from the same list the parent holds.
        /// </summary>
        [Parameter]
        public List<ContractorDto> Contractors { get; set; } = [];
        
        /// <summary>
        /// Read by Filter and by the no-match message; ClearSearch sets it locally and reports the
        /// change through SearchTextChanged.
        /// </summary>
        [Parameter]
        public string? SearchText { get; set; }
        
        [Parameter]
        public EventCallback<string> SearchTextChanged { get; set; }
        
        [Parameter]
        public bool Loading { get; set; }
        
        /// <summary>
        /// Invoked by every add-contractor button, in both the no-data and no-match empty states.
        /// </summary>
        [Parameter]
        public EventCallback OnAddNewContractor { get; set; }

        /// <summary>
        /// The dialogs are emitted before the table so they exist in the tree regardless of table
        /// state; the confirmation dialog's reference is captured here and later awaited by
        /// RemoveContractorClicked.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ResendContractorInviteNotApplicableDialog>(0);
            builder.AddComponentParameter(1, "NextAvailableResendUtc", _nextAvailableResendUtc);
            builder.AddComponentParameter(2, "IsVisible", _inviteNotApplicableDialogVisible);
            // Lets the dialog close itself by writing back into the field that SendInvite sets to
            // true.
            builder.AddComponentParameter(3, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _inviteNotApplicableDialogVisible = value));
            builder.CloseComponent();

            builder.OpenComponent<ConfirmationDialog>(4);
            builder.AddComponentParameter(5, "Subheading", Resource.RemoveContractorWarning);
            builder.AddComponentParameter(6, "Icon", TrashIcon);
            builder.AddComponentParameter(7, "IconColor", IconColor.Error);
            builder.AddComponentParameter(8, "YesActionText", Resource.Remove);
            builder.AddComponentParameter(9, "YesActionButtonType", Enums.ButtonType.Destructive);
            builder.AddComponentReferenceCapture(10, value => _removeContractorConfirmationRef = (ConfirmationDialog)value);
            builder.CloseComponent();

            builder.OpenComponent<StandardTable<ContractorDto>>(11);
            builder.AddComponentParameter(12, "Items", Contractors);
            builder.AddComponentParameter(13, "Loading", Loading);
            builder.AddComponentParameter(14, "OnRowClick",
                EventCallback.Factory.Create<TableRowClickEventArgs<ContractorDto>>(this, RowClickEvent));
            // StandardTable calls Filter per item; wrapping the method group in an explicit Func
            // gives the parameter its exact delegate type.
            builder.AddComponentParameter(15, "FilterFunc", new Func<ContractorDto, bool>(Filter));
            builder.AddComponentParameter(16, "Style", "padding-bottom: 15px");
            // Shown when items exist but Filter rejects every one, as opposed to
            // DataEmptyStateContent, which is shown when the list itself is empty.
            builder.AddComponentParameter(17, "FilterEmptyStateContent", (RenderFragment)RenderFilterEmptyState);
            builder.AddComponentParameter(18, "DataEmptyStateContent", (RenderFragment)RenderDataEmptyState);
            builder.AddComponentParameter(19, "HeaderContent", (RenderFragment)RenderHeader);
            builder.AddComponentParameter(20, "RowTemplate", (RenderFragment<ContractorDto>)RenderRow);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the no-match state: a heading, a message quoting the current search text, the
        /// search icon, and two controls, a clear-search button followed by the shared add button.
        /// </summary>
        private void RenderFilterEmptyState(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableEmptyState>(0);
            builder.AddComponentParameter(1, "Heading", string.Format(Resource.NoFound, Resource.Contractors.ToTitleCase()));
            builder.AddComponentParameter(2, "Message", (RenderFragment)RenderNoMatchMessage);
            builder.AddComponentParameter(3, "Icon", (RenderFragment)RenderSearchIcon);
            // Both buttons go into one fragment so they render side by side under the message.
            builder.AddComponentParameter(4, "Controls", (RenderFragment)(controls =>
            {
                controls.OpenComponent<BrirobexButton>(0);
                controls.AddComponentParameter(1, "Type", Enums.ButtonType.Secondary);
                controls.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
                controls.AddComponentParameter(3, "Size", ButtonSize.Md);
                controls.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.ClearSearch)));
                controls.CloseComponent();

                // The shared button uses sequence numbers starting at 10, so it does not collide
                // with the clear button's 0 to 4 in this same fragment.
                RenderAddContractorButton(controls);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The no-data state reuses the search icon and offers only the add button, with no
        /// message.
        /// </summary>
        private void RenderDataEmptyState(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableEmptyState>(0);
            builder.AddComponentParameter(1, "Heading", Resource.YouHaveNoContractors);
            builder.AddComponentParameter(2, "Icon", (RenderFragment)RenderSearchIcon);
            builder.AddComponentParameter(3, "Controls", (RenderFragment)RenderAddContractorButton);
            builder.CloseComponent();
        }

        /// <summary>
        /// Two lines of text inside one div; both format SearchText into resource strings, so a
        /// null SearchText is formatted as an empty value.
        /// </summary>
        private void RenderNoMatchMessage(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-1");

            builder.OpenComponent<BrirobexText>(2);
            builder.AddComponentParameter(3, "Size", FontSize.Md);
            builder.AddComponentParameter(4, "Weight", FontWeight.Medium);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, string.Format(Resource.SearchNotMatchResults, SearchText, Resource.Contractors.ToLower()))));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(6);
            builder.AddComponentParameter(7, "Size", FontSize.Md);
            builder.AddComponentParameter(8, "Weight", FontWeight.Medium);
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, string.Format(Resource.TryAgainOrAdd, SearchText))));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void RenderSearchIcon(RenderTreeBuilder builder)
        {
            builder.OpenComponent<IconCircle>(0);
            builder.AddComponentParameter(1, "Icon", SearchIcon);
            builder.AddComponentParameter(2, "Size", 104);
            builder.CloseComponent();
        }

        /// <summary>
        /// Rendered both directly as a Controls fragment and inside the no-match controls; its
        /// sequence numbers start at 10 for the reason noted above.
        /// </summary>
        private void RenderAddContractorButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexButton>(10);
            builder.AddComponentParameter(11, "Type", Enums.ButtonType.Primary);
            builder.AddComponentParameter(12, "StartIcon", AddIcon);
            // Forwards the click to the parent's callback; this component does not add contractors
            // itself.
            builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddNewContractor));
            builder.AddComponentParameter(14, "Size", ButtonSize.Md);
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.AddContractor)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Five header cells: Name, Status, Date added, Added by, and an empty one above the
        /// per-row actions menu.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<ContractorDto>>(0);
                header.AddComponentParameter(1, "SortBy", new Func<ContractorDto, object>(c => c.Name));
                header.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.NameHeader)));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(2);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<ContractorDto>>(0);
                header.AddComponentParameter(1, "SortBy", new Func<ContractorDto, object>(c => c.Status));
                header.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.AlertStatus)));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            // The date column sorts descending on first use, so the newest contractors come first.
            builder.OpenComponent<MudTh>(4);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<ContractorDto>>(0);
                header.AddComponentParameter(1, "Style", "min-width: 100px");
                header.AddComponentParameter(2, "SortBy", new Func<ContractorDto, object>(c => c.CreatedUtc));
                header.AddComponentParameter(3, "InitialDirection", SortDirection.Descending);
                header.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.DateAdded)));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(6);
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<ContractorDto>>(0);
                header.AddComponentParameter(1, "Style", "min-width: 100px");
                // Sorts by the same full-name string that Filter searches, not by the user object.
                header.AddComponentParameter(2, "SortBy", new Func<ContractorDto, object>(c => c.CreatedByUser.FullName()));
                header.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.AddedBy)));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            // No content: it only keeps the header aligned with the menu cell each row renders
            // last.
            builder.OpenComponent<MudTh>(8);
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment per contractor; every nested lambda captures that contractor, so each
        /// row's status, menu and remove actions act on their own item.
        /// </summary>
        private RenderFragment RenderRow(ContractorDto contractor) => builder =>
        {
            builder.OpenComponent<MudTd>(0);
            // Lets long names wrap at any character instead of widening the column.
            builder.AddComponentParameter(1, "Style", "overflow-wrap: anywhere; overflow: clip");
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(0, "b");
                cell.AddContent(1, contractor.Name);
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(3);
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(cell => RenderStatusCell(cell, contractor)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(5);
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, contractor.CreatedUtc.ToLocalDateString())));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(7);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<UserProfileLabel>(0);
                cell.AddComponentParameter(1, "User", contractor.CreatedByUser.ToModel());
                cell.AddComponentParameter(2, "ShowDetails", true);
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(9);
            builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<BrirobexMenu>(0);
                cell.AddComponentParameter(1, "ChildContent", (RenderFragment)(menu =>
                {
                    menu.OpenComponent<BrirobexMenuItem>(0);
                    menu.AddComponentParameter(1, "Icon", TrashIcon);
                    menu.AddComponentParameter(2, "Destructive", true);
                    // RemoveContractorClicked is asynchronous; the EventCallback awaits it and
                    // re-renders once it finishes, which is when a removed row disappears.
                    menu.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveContractorClicked(contractor)));
                    menu.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Remove)));
                    menu.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Chooses between two status displays. If the proxy company has a PreCompanyId, the cell
        /// shows an Invited badge, the last invite date and a resend button; otherwise it shows
        /// ApprovalStatusSelector for this company. The second branch starts at sequence 21 so its
        /// frames differ from the first branch's.
        /// </summary>
        private void RenderStatusCell(RenderTreeBuilder builder, ContractorDto contractor)
        {
            if (contractor.ProxyCompany.PreCompanyId.HasValue)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "mb-n3");

                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "d-flex gap-2");

                builder.OpenComponent<OpBadge>(4);
                builder.AddComponentParameter(5, "StartIcon", "icon-mail-01");
                builder.AddComponentParameter(6, "Text", Resource.Invited);
                builder.AddComponentParameter(7, "Color", BadgeColor.Default);
                builder.AddComponentParameter(8, "Size", BadgeSize.Xs);
                builder.CloseComponent();

                builder.OpenComponent<BrirobexText>(9);
                builder.AddComponentParameter(10, "Color", (FontColor?)FontColor.Tertiary);
                builder.AddComponentParameter(11, "Class", "align-self-center");
                builder.AddComponentParameter(12, "Size", FontSize.Sm);
                builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(0, (contractor.LastInvitedUtc ?? contractor.CreatedUtc).ToLocalDateString())));
                builder.CloseComponent();

                builder.CloseElement();

                builder.OpenComponent<BrirobexButton>(14);
                builder.AddComponentParameter(15, "Type", Enums.ButtonType.PrimaryLink);
                builder.AddComponentParameter(16, "StartIcon", "icon-send-01");
                builder.AddComponentParameter(17, "ButtonStyle", "font-weight: 600");
                // SendInvite sets this flag before calling the service and clears it afterwards,
                // which prevents repeated clicks while a request is in flight.
                builder.AddComponentParameter(18, "Disabled", contractor.IsSendingInvite);
                builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => SendInvite(contractor)));
                builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.ResendInvite)));
                builder.CloseComponent();

                builder.CloseElement();
                return;
            }

            builder.OpenComponent<ApprovalStatusSelector>(21);
            builder.AddComponentParameter(22, "CompanyId", CompanyId);
            builder.AddComponentParameter(23, "Contractor", contractor);
            builder.CloseComponent();
        }
        
        /// <summary>
        /// The parameterless InvokeAsync passes null as the new search text; the returned task is
        /// discarded, so the parent's handling is not awaited here.
        /// </summary>
        private void ClearSearch()
        {
            SearchText = null;
            _ = SearchTextChanged.InvokeAsync();
        }
        
        /// <summary>
        /// Empty or whitespace search text keeps every contractor. Otherwise a contractor stays if
        /// either its name or its creator's full name matches the search text.
        /// </summary>
        private bool Filter(ContractorDto contractor)
        {
            if(string.IsNullOrWhiteSpace(SearchText))
            {
                return true;
            }                       
        
            return contractor.Name.MatchesFilter(SearchText) || contractor.CreatedByUser.FullName().MatchesFilter(SearchText);
        }
        
        /// <summary>
        /// Clicking anywhere on a row navigates to that contractor's page under the current
        /// company.
        /// </summary>
        private void RowClickEvent(TableRowClickEventArgs<ContractorDto> tableRowClickEventArgs)
        {
            var item = tableRowClickEventArgs.Item;
            NavigationManager.NavigateTo(PageUrls.Community.Contractor(CompanyId, item.Id));
        }

        /// <summary>
        /// Shows the confirmation dialog with the contractor's name and continues only on a Yes
        /// answer. On success it reports through a snackbar and removes the DTO from the shared
        /// list; on failure it shows a generic error and leaves the list untouched.
        /// </summary>
        private async Task RemoveContractorClicked(ContractorDto contractor)
        {
            // The reference is set by the capture in BuildRenderTree, so this relies on the
            // component having rendered at least once before any row menu can be clicked.
            var result = await _removeContractorConfirmationRef!.Show(
                string.Format(Resource.RemoveItem, contractor.Name));

            if (result != ConfirmationDialog.DialogResult.Yes)
            {
                return;
            }

            var success = await ContractorsService.DeleteContractor(CompanyId, contractor.Id);

            if (success)
            {
                Snackbar.Add(Resource.Removed, Severity.Success);
                // List.Remove matches by reference here unless ContractorDto overrides equality,
                // so the object passed to the row is the one removed.
                Contractors.Remove(contractor);
            }
            else
            {
                Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            }
        }
        
        /// <summary>
        /// Written by SendInvite and by the invite dialog's IsVisibleChanged callback.
        /// </summary>
        private bool _inviteNotApplicableDialogVisible;
        /// <summary>
        /// Only meaningful while the dialog above is visible; SendInvite sets it just before
        /// showing the dialog.
        /// </summary>
        private DateTime _nextAvailableResendUtc;        
        private ConfirmationDialog? _removeContractorConfirmationRef;

        /// <summary>
        /// Resends a contractor invite, allowing at most one resend in any two-day window counted
        /// from LastInvitedUtc. The DTO's own flags are changed in place so the status cell
        /// reflects progress and the result.
        /// </summary>
        private async Task SendInvite(ContractorDto contractorDto)
        {
            // The button is only rendered when PreCompanyId exists, so this guards calls made
            // without it, and it also makes the Value read below valid.
            if (contractorDto.ProxyCompany.PreCompanyId is null)
            {
                Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
                return;
            }

            // Example: last invited 30 hours ago is later than now minus 48 hours, so the resend
            // is refused and the next allowed time is the last invite plus 48 hours, which is 18
            // hours from now. Re-rendering after the handler then shows the dialog.
            if (contractorDto.LastInvitedUtc is not null && contractorDto.LastInvitedUtc.Value > DateTime.UtcNow.AddDays(-2))
            {
                _nextAvailableResendUtc = contractorDto.LastInvitedUtc.Value.AddDays(2);
                _inviteNotApplicableDialogVisible = true;
                return;
            }
            
            contractorDto.IsSendingInvite = true;
            // Forces a render before the request so the resend button appears disabled while
            // awaiting the service.
            await InvokeAsync(StateHasChanged);
            
            var result = await CompanyContractorService.SendInvite(CompanyId, new UpdateContractorInviteDto
            {
                ContractorId = contractorDto.Id,
                PreCompanyId = contractorDto.ProxyCompany.PreCompanyId.Value
            });

            // Any error code counts as failure. In that case no message is shown and
            // LastInvitedUtc keeps its old value, so the user can retry straight away.
            if (result.ErrorCodes.Count == 0)
            {
                Snackbar.Add(Resource.InviteResent, Severity.Success);
                // Recording the local send time updates the status date and starts a new two-day
                // window for the check above.
                contractorDto.LastInvitedUtc = DateTime.UtcNow;
            }
            
            // Cleared on both success and error-code results so the button becomes usable again.
            contractorDto.IsSendingInvite = false;
            await InvokeAsync(StateHasChanged);
        }


    }
}
