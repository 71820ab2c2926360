/*
 * Builds the invite page markup by hand with RenderTreeBuilder. It renders a set of dialogs, a
 * header with report, invite-all, upload and search controls, and then either an empty state or a
 * sortable, filterable, paged table of contacts. The dialogs' visibility flags and callbacks live
 * in the code-behind half of the class. Each table row shows a contact, its invite state and its
 * enabled property count, and a toggle opens a child row listing that contact's properties.
 * Buttons and child components call back into the page's methods, which change fields and trigger
 * a re-render, so every value here is read again on each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.MonitoredProperties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.Osi
{
    public partial class InvitePage : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals that rise in source order so the renderer can
            // diff one render against the next. Gaps between blocks, such as 27 to 30, are
            // allowed. The overlay is driven by _showLoadingOverlay, which InviteAll raises for
            // the length of its send.
            builder.OpenComponent<LoadingOverlay>(0);
            builder.AddComponentParameter(1, "IsVisible", _showLoadingOverlay);
            builder.CloseComponent();

            builder.OpenComponent<BrirobexPageTitle>(2);
            builder.AddComponentParameter(3, "Title", Resource.Invite);
            builder.CloseComponent();

            builder.OpenComponent<UploadOsiPropertiesDialog>(4);
            // PropertiesUploaded reloads properties and invite recipients through LoadTableData
            // after the dialog reports an upload. The IsVisible and IsVisibleChanged pair lets the
            // dialog close itself by writing back into the page field, while UploadClicked is what
            // opens it.
            builder.AddComponentParameter(5, "PropertiesUploaded", EventCallback.Factory.Create(this, LoadTableData));
            builder.AddComponentParameter(6, "CompanyId", _companyId);
            builder.AddComponentParameter(7, "IsVisible", _isUploadOsiPropertiesDialogVisible);
            builder.AddComponentParameter(8, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _isUploadOsiPropertiesDialogVisible = value));
            builder.CloseComponent();

            // OpenConfirmDelete stores the chosen property and sets the visibility flag. The
            // action button then runs Delete on that stored property. Loading follows _isDeleting,
            // so the button shows progress during the service call.
            builder.OpenComponent<ConfirmActionDialog>(9);
            builder.AddComponentParameter(10, "Loading", _isDeleting);
            builder.AddComponentParameter(11, "Heading", Resource.ConfirmDeleteContactPropertiesHeading);
            builder.AddComponentParameter(12, "OnActionClicked",
                EventCallback.Factory.Create<MouseEventArgs>(this, _ => Delete(_propertyToDelete!)));
            builder.AddComponentParameter(13, "IsVisible", _isConfirmDeleteVisible);
            builder.AddComponentParameter(14, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _isConfirmDeleteVisible = value));
            builder.AddAttribute(15, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<MudText>(16);
                body.AddComponentParameter(17, "Class", "mb-6");
                body.AddAttribute(18, "ChildContent", (RenderFragment)(text =>
                {
                    // The property is named by the first non-null of Name, Address and IndustryId,
                    // falling back to a generic phrase. For example, a suggestion with no name but
                    // an address is shown by its address.
                    text.AddContent(19, string.Format(Resource.ConfirmDeleteOsiPropertyText,
                        _propertyToDelete?.Name ?? _propertyToDelete?.Address ?? _propertyToDelete?.IndustryId ?? Resource.ThisProperty));
                }));
                body.CloseComponent();
            }));
            builder.CloseComponent();

            // This confirmation has no visibility binding. OnInviteAllClicked opens it through the
            // reference captured below and awaits its Show result. The subheading is recomputed
            // each render from InviteAllCount, so the number shown matches the contacts still in
            // the Invite state.
            builder.OpenComponent<ConfirmationDialog>(20);
            builder.AddComponentParameter(21, "Icon", "icon-send-01");
            builder.AddComponentParameter(22, "IconColor", IconColor.Primary);
            builder.AddComponentParameter(23, "Heading", Resource.InviteAllConfirmation);
            builder.AddComponentParameter(24, "YesActionText", Resource.InviteAll);
            builder.AddComponentParameter(25, "Subheading", InviteAllSubheading);
            builder.AddComponentParameter(26, "SubheadingStyle", "text-align: center;");
            // The captured reference is what OnInviteAllClicked calls Show on.
            builder.AddComponentReferenceCapture(27, reference => _inviteAllDialog = (ConfirmationDialog)reference);
            builder.CloseComponent();

            // Shown when an invite is attempted with no invite email slug; both Invite and
            // OnInviteAllClicked set this flag. The dialog only offers a contact link, opened in a
            // new tab.
            builder.OpenComponent<BaseIconDialog>(30);
            builder.AddComponentParameter(31, "Icon", "icon-alert-circle");
            builder.AddComponentParameter(32, "IconColor", IconColor.Error);
            builder.AddComponentParameter(33, "Heading", Resource.SomethingWentWrong);
            builder.AddComponentParameter(34, "Style", "max-width: 500px;");
            builder.AddComponentParameter(35, "SubHeading", Resource.SetupByBrirobexIncompleteMissingEmailTemplate);
            builder.AddComponentParameter(36, "SubHeadingStyle", "text-align: center;");
            builder.AddComponentParameter(37, "IsVisible", _isInvalidSlugDialogVisible);
            builder.AddComponentParameter(38, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _isInvalidSlugDialogVisible = value));
            builder.AddAttribute(39, "ChildContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenElement(40, "div");
                dialogContent.AddAttribute(41, "class", "d-flex justify-center");
                dialogContent.OpenComponent<BrirobexButton>(42);
                dialogContent.AddComponentParameter(43, "Type", ButtonType.Link);
                dialogContent.AddComponentParameter(44, "ButtonStyle", "font-weight: bold");
                dialogContent.AddComponentParameter(45, "Href", MarketingWebsiteUrls.ContactUs);
                dialogContent.AddComponentParameter(46, "OpenLinkInNewtab", true);
                dialogContent.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, Resource.ContactUs)));
                dialogContent.CloseComponent();
                dialogContent.CloseElement();
            }));
            builder.CloseComponent();

            // Same layout as the dialog above, but for incomplete setup. UploadClicked raises this
            // flag instead of opening the upload dialog when the industry id or the
            // record-movement prompt title is blank.
            builder.OpenComponent<BaseIconDialog>(50);
            builder.AddComponentParameter(51, "Icon", "icon-alert-circle");
            builder.AddComponentParameter(52, "IconColor", IconColor.Error);
            builder.AddComponentParameter(53, "Heading", Resource.SomethingWentWrong);
            builder.AddComponentParameter(54, "Style", "max-width: 500px;");
            builder.AddComponentParameter(55, "SubHeading", Resource.SetupByBrirobexIncomplete);
            builder.AddComponentParameter(56, "SubHeadingStyle", "text-align: center;");
            builder.AddComponentParameter(57, "IsVisible", _isInvalidSetupDialogVisible);
            builder.AddComponentParameter(58, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _isInvalidSetupDialogVisible = value));
            builder.AddAttribute(59, "ChildContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenElement(60, "div");
                dialogContent.AddAttribute(61, "class", "d-flex justify-center");
                dialogContent.OpenComponent<BrirobexButton>(62);
                dialogContent.AddComponentParameter(63, "Type", ButtonType.Link);
                dialogContent.AddComponentParameter(64, "ButtonStyle", "font-weight: bold");
                dialogContent.AddComponentParameter(65, "Href", MarketingWebsiteUrls.ContactUs);
                dialogContent.AddComponentParameter(66, "OpenLinkInNewtab", true);
                dialogContent.AddAttribute(67, "ChildContent", (RenderFragment)(text => text.AddContent(68, Resource.ContactUs)));
                dialogContent.CloseComponent();
                dialogContent.CloseElement();
            }));
            builder.CloseComponent();

            // Opened by Invite when the contact was last invited less than two days ago.
            // _nextAvailableResendUtc is that last send time plus two days, so the dialog can say
            // when resending becomes possible.
            builder.OpenComponent<ResendContactInviteNotApplicableDialog>(70);
            builder.AddComponentParameter(71, "NextAvailableResendUtc", _nextAvailableResendUtc);
            builder.AddComponentParameter(72, "IsVisible", _inviteNotApplicableDialogVisible);
            builder.AddComponentParameter(73, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _inviteNotApplicableDialogVisible = value));
            builder.CloseComponent();

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "container");

            // Inline editor for suggested properties, kept mounted and toggled by IsVisible. Edit
            // fills _editingDto from the clicked row, UpdateTable reloads the table after a save,
            // and Close hides the editor. Both callbacks are plain Action delegates, so the
            // methods they point to return void.
            builder.OpenComponent<EditSuggestedProperty>(82);
            builder.AddComponentParameter(83, "Property", _editingDto);
            builder.AddComponentParameter(84, "IsVisible", _isEditing);
            builder.AddComponentParameter(85, "UpdateTable", new Action(UpdateAfterSaved));
            builder.AddComponentParameter(86, "Close", new Action(CloseEditSuggestedProperty));
            builder.AddComponentParameter(87, "IndustryIdLabel", _industryIdName);
            builder.CloseComponent();

            // Scrolling wrapper holding the header and then either the empty state or the table.
            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "style", "overflow: auto; height: 100%");

            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", "d-flex search-header-container my-8 mx-10");

            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "d-flex flex-column");
            builder.OpenComponent<MudText>(96);
            builder.AddComponentParameter(97, "Typo", Typo.h4);
            builder.AddComponentParameter(98, "Class", "font-bold");
            builder.AddAttribute(99, "ChildContent", (RenderFragment)(text => text.AddContent(100, Resource.Properties)));
            builder.CloseComponent();
            builder.OpenComponent<MudText>(101);
            builder.AddAttribute(102, "ChildContent", (RenderFragment)(text => text.AddContent(103, Resource.ManageYourPropertiesAndInviteContactsHere)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<MudSpacer>(104);
            builder.CloseComponent();

            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "d-flex flex-column gap-6");

            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "d-flex flex-row flex-wrap justify-end gap-4");

            // The report uses the current search text as its filter. The button is disabled while
            // loading, during a download, or when there are no contacts, and it shows a spinner
            // while _downloading is set.
            builder.OpenComponent<BrirobexButton>(110);
            builder.AddComponentParameter(111, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(112, "StartIcon", "icon-download-01");
            builder.AddComponentParameter(113, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetReport));
            builder.AddComponentParameter(114, "Disabled", DisableDownloadReportButton);
            builder.AddComponentParameter(115, "Loading", _downloading);
            builder.AddComponentParameter(116, "IconSize", (ButtonSize?)ButtonSize.Medium);
            builder.AddAttribute(117, "ChildContent", (RenderFragment)(text => text.AddContent(118, Resource.DownloadReport)));
            builder.CloseComponent();

            // Invite all is also disabled when no contact is in the Invite state. For example,
            // this happens when every contact already has an invite sent or has all of its
            // properties enabled.
            builder.OpenComponent<BrirobexButton>(120);
            builder.AddComponentParameter(121, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(122, "StartIcon", "icon-send-01");
            builder.AddComponentParameter(123, "Disabled", DisableInviteAllButton);
            builder.AddComponentParameter(124, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnInviteAllClicked));
            builder.AddAttribute(125, "ChildContent", (RenderFragment)(text => text.AddContent(126, Resource.InviteAll)));
            builder.CloseComponent();

            // Unlike the other header buttons, Upload stays enabled on an empty list, and the
            // empty state offers the same action.
            builder.OpenComponent<BrirobexButton>(130);
            builder.AddComponentParameter(131, "Type", ButtonType.Primary);
            builder.AddComponentParameter(132, "StartIcon", "icon-plus-circle");
            builder.AddComponentParameter(133, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UploadClicked));
            builder.AddComponentParameter(134, "Disabled", _loading || _downloading);
            builder.AddComponentParameter(135, "IconSize", (ButtonSize?)ButtonSize.Medium);
            builder.AddAttribute(136, "ChildContent", (RenderFragment)(text => text.AddContent(137, Resource.Upload)));
            builder.CloseComponent();

            builder.CloseElement();

            // After the debounce interval, typing writes _searchString. The re-render that follows
            // makes the table run Filter again and passes the new text to every open child table.
            // The box is disabled until contacts exist.
            builder.OpenComponent<BrirobexInput<string>>(140);
            builder.AddComponentParameter(141, "Style", "width: 320px; margin-right: 4px");
            builder.AddComponentParameter(142, "DebounceInterval", TextFieldConstants.RegularDebounceInterval);
            builder.AddComponentParameter(143, "Placeholder", Resource.Search);
            builder.AddComponentParameter(144, "Immediate", true);
            builder.AddComponentParameter(145, "Clearable", true);
            builder.AddComponentParameter(146, "Icon", "icon-search-sm");
            builder.AddComponentParameter(147, "Disabled", DisableSearch);
            builder.AddComponentParameter(148, "Value", _searchString);
            builder.AddComponentParameter(149, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => _searchString = value));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            // Both conditions are needed. While the first load runs, the table branch is taken
            // instead, so the table's loading bar shows rather than an early "start by uploading"
            // message.
            if (_contacts.Count == 0 && !_loading)
            {
                builder.OpenComponent<PageEmptyState>(160);
                builder.AddComponentParameter(161, "Class", "empty-state-position");
                builder.AddComponentParameter(162, "Icon", "icon-plus-circle");
                builder.AddComponentParameter(163, "Heading", Resource.StartByUploading);
                builder.AddComponentParameter(164, "SubHeading", Resource.OsiPropertiesEmptyStateContactsWillLiveHere);
                builder.AddComponentParameter(165, "PrimaryButtonText", Resource.Upload);
                builder.AddComponentParameter(166, "PrimaryButtonStartIcon", "icon-plus-circle");
                builder.AddComponentParameter(167, "PrimaryButtonOnClick", EventCallback.Factory.Create(this, UploadClicked));
                builder.AddComponentParameter(168, "PrimaryButtonDisabled", _loading || _downloading);
                builder.CloseComponent();
            }
            else
            {
                // Items is the whole contact list. MudTable applies Filter to every row before
                // paging, and RowsPerPage comes from _pageSize, which is 10.
                builder.OpenElement(170, "div");
                builder.AddAttribute(171, "class", "pa-2 px-sm-10 py-sm-6 table-container");

                builder.OpenComponent<MudTable<OsiPropertyContactModel>>(172);
                builder.AddComponentParameter(173, "Class", "table");
                builder.AddComponentParameter(174, "Height", "calc(100% - 64px)");
                builder.AddComponentParameter(175, "Items", _contacts);
                builder.AddComponentParameter(176, "Hover", true);
                builder.AddComponentParameter(177, "FixedHeader", true);
                builder.AddComponentParameter(178, "FixedFooter", true);
                builder.AddComponentParameter(179, "Loading", _loading);
                builder.AddComponentParameter(180, "LoadingProgressColor", Color.Primary);
                builder.AddComponentParameter(181, "Outlined", false);
                builder.AddComponentParameter(182, "Elevation", 0);
                builder.AddComponentParameter(183, "Breakpoint", Breakpoint.None);
                builder.AddComponentParameter(184, "RowsPerPage", _pageSize);
                // Filter runs per row and, as a side effect, sets SearchMatchesOnContact on each
                // row model.
                builder.AddComponentParameter(185, "Filter", new Func<OsiPropertyContactModel, bool>(Filter));
                builder.AddAttribute(186, "ColGroup", (RenderFragment)(colGroup =>
                {
                    // The contact, status, property-count and spacer columns each take a quarter
                    // of the width. The fifth column, which holds the toggle, takes what remains.
                    colGroup.AddMarkupContent(200,
                        "<col style=\"width: 25%;\">" +
                        "<col style=\"width: 25%;\">" +
                        "<col style=\"width: 25%;\">" +
                        "<col style=\"width: 25%;\">" +
                        "<col>");
                }));
                // Five header cells match the five row cells. Only the first three sort; the
                // fourth is an empty wide spacer and the fifth sits above the dropdown toggle.
                builder.AddAttribute(187, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudTh>(210);
                    header.AddComponentParameter(211, "Style", "min-width: 320px");
                    header.AddAttribute(212, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<OsiPropertyContactModel>>(213);
                        th.AddComponentParameter(214, "SortBy", new Func<OsiPropertyContactModel, object>(c => c.Email));
                        th.AddAttribute(215, "ChildContent", (RenderFragment)(label => label.AddContent(216, Resource.Contact)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(217);
                    header.AddAttribute(218, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<OsiPropertyContactModel>>(219);
                        // Status sorts by the InvitedStatus enum value, so ascending order runs
                        // Invite, Resend, Accepted.
                        th.AddComponentParameter(220, "SortBy", new Func<OsiPropertyContactModel, object>(c => GetInvitedStatusForContact(c)));
                        th.AddAttribute(221, "ChildContent", (RenderFragment)(label =>
                        {
                            label.AddContent(222, Resource.Invite);
                            label.AddContent(223, " ");
                            label.AddContent(224, Resource.Status.ToLower());
                        }));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(225);
                    header.AddAttribute(226, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<OsiPropertyContactModel>>(227);
                        th.AddComponentParameter(228, "SortBy", new Func<OsiPropertyContactModel, object>(c => c.EnabledPropertiesCount));
                        th.AddAttribute(229, "ChildContent", (RenderFragment)(label => label.AddContent(230, Resource.PropertiesEnabled)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(231);
                    header.AddComponentParameter(232, "Style", "min-width: 320px");
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(233);
                    header.CloseComponent();
                }));
                // Invoked once per visible contact. Context is that contact's model, which the
                // cells read and the toggle changes.
                builder.AddAttribute(188, "RowTemplate", (RenderFragment<OsiPropertyContactModel>)(context => row =>
                {
                    row.OpenComponent<MudTd>(240);
                    row.AddAttribute(241, "ChildContent", (RenderFragment)(contactCell =>
                    {
                        contactCell.OpenElement(242, "div");
                        contactCell.AddAttribute(243, "class", "d-flex flex-column");
                        contactCell.OpenComponent<MudText>(244);
                        // Email goes on the first line and phone on the second. The phone is the
                        // first non-blank phone among the contact's properties, chosen when the
                        // models are built.
                        contactCell.AddAttribute(245, "ChildContent", (RenderFragment)(text => text.AddContent(246, context.Email)));
                        contactCell.CloseComponent();
                        contactCell.OpenComponent<MudText>(247);
                        contactCell.AddAttribute(248, "ChildContent", (RenderFragment)(text => text.AddContent(249, context.PhoneNumber)));
                        contactCell.CloseComponent();
                        contactCell.CloseElement();
                    }));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(250);
                    row.AddAttribute(251, "ChildContent", (RenderFragment)(statusCell =>
                    {
                        statusCell.OpenElement(252, "div");
                        statusCell.AddAttribute(253, "class", "d-flex flex-column");

                        // Computed once per row and captured by the closures below, so the branch
                        // taken and the button label agree.
                        var state = GetInvitedStatusForContact(context);
                        if (state == InvitedStatus.Accepted)
                        {
                            statusCell.OpenComponent<MudText>(254);
                            statusCell.AddComponentParameter(255, "Class", "dark-details");
                            statusCell.AddAttribute(256, "ChildContent", (RenderFragment)(text => text.AddContent(257, Resource.Accepted)));
                            statusCell.CloseComponent();
                        }
                        else
                        {
                            // For a contact not yet accepted, this link button runs Invite for
                            // this contact. It is disabled when the email is blank, because that
                            // address is the one the invite is posted to.
                            statusCell.OpenComponent<BrirobexButton>(258);
                            statusCell.AddComponentParameter(259, "StartIcon", "icon-send-01");
                            statusCell.AddComponentParameter(260, "Type", ButtonType.Link);
                            statusCell.AddComponentParameter(261, "Size", ButtonSize.Small);
                            statusCell.AddComponentParameter(262, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Invite(context)));
                            statusCell.AddComponentParameter(263, "Disabled", string.IsNullOrWhiteSpace(context.Email));
                            statusCell.AddAttribute(264, "ChildContent", (RenderFragment)(buttonContent =>
                            {
                                buttonContent.OpenComponent<MudText>(265);
                                buttonContent.AddComponentParameter(266, "Class", "dark-details slightly-bold");
                                buttonContent.AddAttribute(267, "ChildContent", (RenderFragment)(text =>
                                    text.AddContent(268, state == InvitedStatus.Invite ? Resource.Invite : Resource.Resend)));
                                buttonContent.CloseComponent();
                            }));
                            statusCell.CloseComponent();
                        }

                        // The caption shows "Sent" plus the last invite date in local form, or
                        // nothing if no invite was recorded. After a successful invite it shows
                        // the current date, because Invite and InviteAll set LastInvitedUtc to
                        // now.
                        statusCell.OpenComponent<MudText>(269);
                        statusCell.AddComponentParameter(270, "Typo", Typo.caption);
                        statusCell.AddComponentParameter(271, "Class", "light-details mt-1");
                        statusCell.AddAttribute(272, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(273, context.LastInvitedUtc.HasValue
                                ? Resource.Sent + " " + context.LastInvitedUtc.Value.ToLocalDateString()
                                : "")));
                        statusCell.CloseComponent();

                        statusCell.CloseElement();
                    }));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(275);
                    row.AddAttribute(276, "ChildContent", (RenderFragment)(propertiesCell =>
                    {
                        propertiesCell.OpenComponent<MudText>(277);
                        propertiesCell.AddComponentParameter(278, "Class", "light-details");
                        // Shows enabled over total properties. For example, 3 enabled out of 5
                        // reads "3/5 properties", with the localized word lowercased. Equal
                        // numbers are what make the status Accepted.
                        propertiesCell.AddAttribute(279, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(280, $"{context.EnabledPropertiesCount}/{context.Properties.Count} {Resource.Properties.ToLowerInvariant()}")));
                        propertiesCell.CloseComponent();
                    }));
                    row.CloseComponent();

                    // Empty cell under the spacer header.
                    row.OpenComponent<MudTd>(281);
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(282);
                    row.AddComponentParameter(283, "Class", "pr-sm-8");
                    row.AddAttribute(284, "ChildContent", (RenderFragment)(toggleCell =>
                    {
                        // A plain button flips DropDownOpen on the row model. Because the flag
                        // lives on the model, each contact keeps its own open state across
                        // re-renders and page changes until LoadTableData replaces the models.
                        // ChildRowContent reads the same flag.
                        toggleCell.OpenElement(285, "button");
                        toggleCell.AddAttribute(286, "onclick",
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => context.DropDownOpen = !context.DropDownOpen));
                        toggleCell.OpenComponent<MudIcon>(287);
                        // The icon path switches with DropDownOpen so the toggle reflects whether
                        // the child row is shown.
                        toggleCell.AddComponentParameter(288, "Icon", context.DropDownOpen
                            ? "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7.41 15.41L12 10.83l4.59 4.58L18 14l-6-6-6 6z\"/>"
                            : "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M7.41 8.59L12 13.17l4.59-4.58L18 10l-6 6-6-6 1.41-1.41z\"/>");
                        toggleCell.CloseComponent();
                        toggleCell.CloseElement();
                    }));
                    row.CloseComponent();
                }));
                // Closed rows render nothing here. An open row gets one cell spanning all five
                // columns that holds the contact's properties table. That table receives the
                // search text and the industry id label, and calls back into OpenConfirmDelete and
                // Edit.
                builder.AddAttribute(189, "ChildRowContent", (RenderFragment<OsiPropertyContactModel>)(context => childRow =>
                {
                    if (context.DropDownOpen)
                    {
                        childRow.OpenComponent<MudTd>(290);
                        childRow.AddComponentParameter(291, "colspan", "5");
                        childRow.AddAttribute(292, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<ContactPropertiesTable>(293);
                            cell.AddComponentParameter(294, "ContactModel", context);
                            cell.AddComponentParameter(295, "OpenConfirmDelete", new Action<OsiPropertyOrSuggestedPropertyDto>(OpenConfirmDelete));
                            cell.AddComponentParameter(296, "OpenEdit", new Action<OsiPropertyOrSuggestedPropertyDto>(Edit));
                            cell.AddComponentParameter(297, "IndustryIdNameOrNull", _industryIdName);
                            cell.AddComponentParameter(298, "SearchString", _searchString);
                            cell.CloseComponent();
                        }));
                        childRow.CloseComponent();
                    }
                }));
                // A custom pager replaces the table's built-in one. SelectedChanged goes to
                // PageChanged, which turns the pager's page number into the table's page index.
                builder.AddAttribute(190, "PagerContent", (RenderFragment)(pager =>
                {
                    pager.OpenComponent<MudDivider>(300);
                    pager.CloseComponent();
                    pager.OpenElement(301, "div");
                    pager.AddAttribute(302, "class", "d-flex justify-center");
                    pager.OpenComponent<MudPagination>(303);
                    pager.AddComponentParameter(304, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
                    // Ceiling division of the filtered row count. For example, 23 matches at 10
                    // per page gives (23 + 9) / 10 = 3 pages, and 0 matches gives 0 pages.
                    pager.AddComponentParameter(305, "Count",
                        (_table!.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
                    pager.AddComponentParameter(306, "Disabled", _loading);
                    pager.AddComponentParameter(307, "Class", "pa-4");
                    pager.AddComponentParameter(308, "DropShadow", false);
                    pager.CloseComponent();
                    pager.CloseElement();
                }));
                // Stores the table instance in _table. The pager and PageChanged use it to read
                // the filtered count and to move between pages.
                builder.AddComponentReferenceCapture(191, reference => _table = (MudTable<OsiPropertyContactModel>)reference);
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
