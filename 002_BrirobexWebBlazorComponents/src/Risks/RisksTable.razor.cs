/*
 * Shows a company's risk summaries in a paged, sortable table, with four dialogs rendered next to
 * it. BuildRenderTree builds the whole UI by hand with RenderTreeBuilder and captures references
 * to the table and the dialogs, so event handlers can open dialogs and trigger reloads. The table
 * fetches rows through the caller's GetServerData delegate. A row click either hands the risk id
 * to the parent's EditRisk or opens the pending-action dialog for risk records. Status changes,
 * copies and deletes go through the injected services, and the table is refreshed after each
 * success. OnParametersSetAsync derives two role flags from User, and the empty-state content that
 * is shown depends on them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Risk;
using Portable.Dtos.User;
using Brirobex.WebBlazor.Components.Constants;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;

namespace Brirobex.WebBlazor.Components.Risks
{
    public class RisksTable : ComponentBase
    {
        /// <summary>
        /// The five reference fields from here down are filled by the reference captures near the
        /// end of BuildRenderTree. They stay null until the first render has run, so any handler
        /// that calls Show or a reload on them needs that render to have happened.
        /// </summary>
        private Dialogs.DismissRiskReportDialog _dismissRiskReportDialog;
        private Dialogs.PendingRiskActionDialog _pendingRiskActionDialog;
        private StandardTable<RiskSummaryModel> _tableRef;
        private DeleteRiskDialog _deleteRiskDialogRef;
        private CopyRiskDialog _copyRiskDialogRef;

        /// <summary>
        /// Used to build the Add Risk link in the empty state and passed to the copy dialog.
        /// </summary>
        [Parameter]
        public long CompanyId { get; set; }

        /// <summary>
        /// Passed unchanged to the table as its GetServerData. This component never loads rows
        /// itself, so every page, sort and filter request goes through this delegate.
        /// </summary>
        [Parameter]
        public StandardTable<RiskSummaryModel>.GetBatch GetServerData { get; set; }

        [Parameter]
        public bool Loading { get; set; }

        /// <summary>
        /// A nullable start page, passed to the table as InitialCurrentPage; InitialPageSize
        /// becomes the table's PageSize.
        /// </summary>
        [Parameter]
        public int? InitialPage { get; set; }

        [Parameter]
        public int InitialPageSize { get; set; }

        /// <summary>
        /// Together with InitialSortDirection, this sets the starting direction of exactly one
        /// header sort label. Every other column starts at SortDirection.None.
        /// </summary>
        [Parameter]
        public RisksSortColumn InitialSortColumn { get; set; }

        [Parameter]
        public SortDirection InitialSortDirection { get; set; }

        /// <summary>
        /// Invoked with a risk's Id when a non-record row is clicked, and also wired as the
        /// pending-action dialog's OnAccept.
        /// </summary>
        [Parameter]
        public EventCallback<long> EditRisk { get; set; }

        [Parameter]
        public bool IsServerSideFilterActive { get; set; }

        /// <summary>
        /// Read on every parameter set to derive the role flags, so it must be non-null by then.
        /// </summary>
        [Parameter]
        public UserInfoDto User { get; set; }

        // For when the user has no risks to display. It lets us show a more specific empty state.
        [Parameter]
        public bool UserHasPropertiesToManageRisksOn { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        /// <summary>
        /// Used only by CopyRisk.
        /// </summary>
        [Inject]
        private IPropertyRiskService PropertyRiskService { get; set; }

        /// <summary>
        /// Used for status updates and deletes.
        /// </summary>
        [Inject]
        private IRisksService RisksService { get; set; }

        private bool _firstLoad;
        /// <summary>
        /// Passed through to the status select as ExcludeList: None is not a status a risk can be given.
        /// </summary>
        private List<RiskDisplayStatusEnum> _excludeStatusList = [RiskDisplayStatusEnum.None];
        /// <summary>
        /// Set in OnParametersSetAsync. It is true for a team leader who is not a company admin,
        /// and it makes the property-needed empty state link to visited properties instead of
        /// managed properties.
        /// </summary>
        private bool _userShouldAddVisitedProperty;
        /// <summary>
        /// True only when the user is not a team leader, not a company admin and not a property
        /// admin in any team of the active company. Such users get the plain no-risks empty state
        /// without an Add Risk button.
        /// </summary>
        private bool _userIsCompanyMember;

        /// <summary>
        /// Each sequence number tags a fixed source position so the renderer can diff frames
        /// between renders, so the numbers must stay constant for their call sites. The highest
        /// number in use is 229, on the Add Risk Href, so new frames should take 230 and above
        /// instead of renumbering existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<StandardTable<RiskSummaryModel>>(1);
            builder.AddComponentParameter(2, "Loading", Loading);
            builder.AddComponentParameter(3, "IsStriped", true);
            builder.AddComponentParameter(4, "TableClass", "risks-table");
            builder.AddComponentParameter(5, "ShowRowsPerPage", true);
            builder.AddComponentParameter(6, "PaginationStyleSecondary", true);
            builder.AddComponentParameter(7, "GetServerData", GetServerData);
            builder.AddComponentParameter(8, "IsServerSideFilterActive", IsServerSideFilterActive);
            builder.AddComponentParameter(9, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<RiskSummaryModel>>(this, OnTableRowClicked));
            builder.AddComponentParameter(10, "PageSize", InitialPageSize);
            builder.AddComponentParameter(11, "InitialCurrentPage", InitialPage);

            // Content the table gets for the filtered-empty case: a no-results heading, the
            // not-found image and a message that no risks match the search.
            builder.AddAttribute(12, "FilterEmptyStateContent", (RenderFragment)(content =>
            {
                content.OpenComponent<TableEmptyState>(13);
                content.AddComponentParameter(14, "Heading", Resource.NoResults);
                content.AddAttribute(15, "Icon", (RenderFragment)(icon =>
                {
                    icon.OpenElement(16, "img");
                    icon.AddAttribute(17, "src", ImagePath.RiskNotFound.Item1);
                    icon.AddAttribute(18, "alt", ImagePath.RiskNotFound.Item2);
                    icon.AddAttribute(19, "style", "width: 10rem");
                    icon.CloseElement();
                }));
                content.AddAttribute(20, "Message", (RenderFragment)(message =>
                {
                    message.OpenComponent<BrirobexText>(21);
                    message.AddComponentParameter(22, "Size", FontSize.Body1);
                    message.AddComponentParameter(23, "Weight", FontWeight.Regular);
                    message.AddComponentParameter(24, "Color", (FontColor?)FontColor.Secondary);
                    message.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, Resource.NoRisksMatchThisSearch)));
                    message.CloseComponent();
                }));
                content.CloseComponent();
            }));

            // Content the table gets for the no-data case, built in one of two shapes. The first
            // is a No Risks state, offered when the user has properties to manage risks on or is a
            // company member. The second is a property-needed state that offers a link for adding
            // a property.
            builder.AddAttribute(27, "DataEmptyStateContent", (RenderFragment)(content =>
            {
                // For example, a company member with no properties still takes this branch because
                // _userIsCompanyMember is true, and sees No Risks with no button. A team leader
                // who is not an admin and has UserHasPropertiesToManageRisksOn false falls through
                // to the property-needed state below.
                if (UserHasPropertiesToManageRisksOn || _userIsCompanyMember)
                {
                    content.OpenComponent<TableEmptyState>(28);
                    content.AddComponentParameter(29, "Heading", Resource.NoRisks);
                    content.AddAttribute(30, "Icon", (RenderFragment)(icon =>
                    {
                        icon.OpenElement(31, "img");
                        icon.AddAttribute(32, "src", ImagePath.AddRisk.Item1);
                        icon.AddAttribute(33, "alt", ImagePath.AddRisk.Item2);
                        icon.AddAttribute(34, "style", "width: 10rem");
                        icon.CloseElement();
                    }));
                    content.AddAttribute(35, "Message", (RenderFragment)(message =>
                    {
                        message.OpenComponent<BrirobexText>(36);
                        message.AddComponentParameter(37, "Size", FontSize.Body1);
                        message.AddComponentParameter(38, "Weight", FontWeight.Regular);
                        message.AddComponentParameter(39, "Color", (FontColor?)FontColor.Secondary);
                        message.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, Resource.NoRisksHaveBeenRecorded)));
                        message.CloseComponent();
                    }));
                    content.AddAttribute(42, "Controls", (RenderFragment)(controls =>
                    {
                        // Members cannot create risks, so the Add Risk button is hidden for them.
                        // For everyone else it opens the company's new-risk page.
                        if (!_userIsCompanyMember)
                        {
                            controls.OpenComponent<BrirobexButton>(43);
                            controls.AddComponentParameter(44, "StartIcon", "icon-plus");
                            controls.AddComponentParameter(45, "Size", ButtonSize.Md);
                            controls.AddComponentParameter(46, "IconSize", (ButtonSize?)ButtonSize.Md);
                            controls.AddComponentParameter(229, "Href", PageUrls.Companies.AddRisk(CompanyId));
                            controls.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, Resource.AddRisk)));
                            controls.CloseComponent();
                        }
                    }));
                    content.CloseComponent();
                    // This return keeps the property-needed state below from also being written
                    // into the same fragment.
                    return;
                }

                // Reached when the user has no properties to manage risks on and is not a company
                // member, so the message asks for a property first.
                content.OpenComponent<TableEmptyState>(49);
                content.AddComponentParameter(50, "Heading", Resource.NoRisks);
                content.AddAttribute(51, "Icon", (RenderFragment)(icon =>
                {
                    icon.OpenElement(52, "img");
                    icon.AddAttribute(53, "src", ImagePath.AddRisk.Item1);
                    icon.AddAttribute(54, "alt", ImagePath.AddRisk.Item2);
                    icon.AddAttribute(55, "style", "width: 10rem");
                    icon.CloseElement();
                }));
                content.AddAttribute(56, "Message", (RenderFragment)(message =>
                {
                    message.OpenElement(57, "p");
                    message.AddAttribute(58, "class", "text-secondary body-1 font-regular");
                    message.AddContent(59, Resource.APropertyNeedsToExistInOrderToReportOrCreateARisk);
                    message.CloseElement();
                }));
                content.AddAttribute(60, "Controls", (RenderFragment)(controls =>
                {
                    // Team leaders who are not company admins are sent to the visited-properties
                    // page. The return stops the managed-properties button from also rendering.
                    // Everyone else who reaches here gets the managed-properties link.
                    if (_userShouldAddVisitedProperty)
                    {
                        controls.OpenComponent<BrirobexButton>(61);
                        controls.AddComponentParameter(62, "StartIcon", "icon-plus");
                        controls.AddComponentParameter(63, "Size", ButtonSize.Md);
                        controls.AddComponentParameter(64, "IconSize", (ButtonSize?)ButtonSize.Md);
                        controls.AddComponentParameter(65, "Href", PageUrls.VisitedProperties(null));
                        controls.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, Resource.AddProperty)));
                        controls.CloseComponent();
                        return;
                    }

                    controls.OpenComponent<BrirobexButton>(68);
                    controls.AddComponentParameter(69, "StartIcon", "icon-plus");
                    controls.AddComponentParameter(70, "Size", ButtonSize.Md);
                    controls.AddComponentParameter(71, "IconSize", (ButtonSize?)ButtonSize.Md);
                    controls.AddComponentParameter(72, "Href", PageUrls.ManagedProperties(null));
                    controls.AddAttribute(73, "ChildContent", (RenderFragment)(text => text.AddContent(74, Resource.AddProperty)));
                    controls.CloseComponent();
                }));
                content.CloseComponent();
            }));

            // Defines six header cells, in the same order as the six MudTd cells of RowTemplate:
            // title, date reported, severity, property, status and an unlabeled menu column.
            builder.AddAttribute(75, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(76);
                header.AddComponentParameter(77, "Class", "risks-table-column-title");
                header.AddAttribute(78, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<MudTableSortLabel<RiskSummaryModel>>(79);
                    // The sort label is the RisksSortColumn member name as text, for example
                    // "DateReported", so whatever reads it can map it back to the enum by name.
                    column.AddComponentParameter(80, "SortLabel", RisksSortColumn.Title.ToString());
                    // Only the column equal to InitialSortColumn starts with InitialSortDirection.
                    // For example, Severity with Descending makes the severity label start
                    // descending while this title label starts at None.
                    column.AddComponentParameter(81, "InitialDirection", InitialSortColumn == RisksSortColumn.Title ? InitialSortDirection : SortDirection.None);
                    column.AddAttribute(82, "ChildContent", (RenderFragment)(label =>
                    {
                        label.OpenComponent<BrirobexText>(83);
                        label.AddComponentParameter(84, "Color", (FontColor?)FontColor.Secondary);
                        label.AddComponentParameter(85, "Size", FontSize.Body3);
                        label.AddComponentParameter(86, "Weight", FontWeight.Medium);
                        label.AddAttribute(87, "ChildContent", (RenderFragment)(text => text.AddContent(88, Resource.Risks)));
                        label.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(89);
                header.AddComponentParameter(90, "Class", "risks-table-column-date");
                header.AddAttribute(91, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<MudTableSortLabel<RiskSummaryModel>>(92);
                    column.AddComponentParameter(93, "SortLabel", RisksSortColumn.DateReported.ToString());
                    column.AddComponentParameter(94, "InitialDirection", InitialSortColumn == RisksSortColumn.DateReported ? InitialSortDirection : SortDirection.None);
                    column.AddAttribute(95, "ChildContent", (RenderFragment)(label =>
                    {
                        label.OpenComponent<BrirobexText>(96);
                        label.AddComponentParameter(97, "Color", (FontColor?)FontColor.Secondary);
                        label.AddComponentParameter(98, "Size", FontSize.Body3);
                        label.AddComponentParameter(99, "Weight", FontWeight.Medium);
                        label.AddAttribute(100, "ChildContent", (RenderFragment)(text => text.AddContent(101, Resource.DateReported)));
                        label.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(102);
                header.AddComponentParameter(103, "Class", "risks-table-column-severity");
                header.AddAttribute(104, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<MudTableSortLabel<RiskSummaryModel>>(105);
                    column.AddComponentParameter(106, "SortLabel", RisksSortColumn.Severity.ToString());
                    column.AddComponentParameter(107, "InitialDirection", InitialSortColumn == RisksSortColumn.Severity ? InitialSortDirection : SortDirection.None);
                    column.AddAttribute(108, "ChildContent", (RenderFragment)(label =>
                    {
                        label.OpenComponent<BrirobexText>(109);
                        label.AddComponentParameter(110, "Color", (FontColor?)FontColor.Secondary);
                        label.AddComponentParameter(111, "Size", FontSize.Body3);
                        label.AddComponentParameter(112, "Weight", FontWeight.Medium);
                        label.AddAttribute(113, "ChildContent", (RenderFragment)(text => text.AddContent(114, Resource.Severity)));
                        label.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(115);
                header.AddComponentParameter(116, "Class", "risks-table-column-property");
                header.AddAttribute(117, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<MudTableSortLabel<RiskSummaryModel>>(118);
                    column.AddComponentParameter(119, "SortLabel", RisksSortColumn.Property.ToString());
                    column.AddComponentParameter(120, "InitialDirection", InitialSortColumn == RisksSortColumn.Property ? InitialSortDirection : SortDirection.None);
                    column.AddAttribute(121, "ChildContent", (RenderFragment)(label =>
                    {
                        label.OpenComponent<BrirobexText>(122);
                        label.AddComponentParameter(123, "Color", (FontColor?)FontColor.Secondary);
                        label.AddComponentParameter(124, "Size", FontSize.Body3);
                        label.AddComponentParameter(125, "Weight", FontWeight.Medium);
                        label.AddAttribute(126, "ChildContent", (RenderFragment)(text => text.AddContent(127, Resource.Property)));
                        label.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(128);
                header.AddComponentParameter(129, "Class", "risks-table-column-status");
                header.AddAttribute(130, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<MudTableSortLabel<RiskSummaryModel>>(131);
                    column.AddComponentParameter(132, "SortLabel", RisksSortColumn.Status.ToString());
                    column.AddComponentParameter(133, "InitialDirection", InitialSortColumn == RisksSortColumn.Status ? InitialSortDirection : SortDirection.None);
                    column.AddAttribute(134, "ChildContent", (RenderFragment)(label =>
                    {
                        label.OpenComponent<BrirobexText>(135);
                        label.AddComponentParameter(136, "Color", (FontColor?)FontColor.Secondary);
                        label.AddComponentParameter(137, "Size", FontSize.Body3);
                        label.AddComponentParameter(138, "Weight", FontWeight.Medium);
                        label.AddAttribute(139, "ChildContent", (RenderFragment)(text => text.AddContent(140, Resource.Status)));
                        label.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(141);
                header.AddComponentParameter(142, "Class", "risks-table-column-menu");
                header.CloseComponent();
            }));

            // The row template is invoked once per RiskSummaryModel. Each cell lambda and the
            // status, copy and delete callbacks capture that row's context.
            builder.AddAttribute(143, "RowTemplate", (RenderFragment<RiskSummaryModel>)(context => row =>
            {
                row.OpenComponent<MudTd>(144);
                row.AddAttribute(145, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenElement(146, "div");
                    cell.AddAttribute(147, "class", "risks-table-title-column-content");
                    cell.OpenComponent<BrirobexText>(148);
                    cell.AddComponentParameter(149, "Size", FontSize.Body3);
                    cell.AddComponentParameter(150, "Color", (FontColor?)FontColor.Tertiary);
                    cell.AddComponentParameter(151, "Class", "risks-table-title-column-text");
                    cell.AddAttribute(152, "ChildContent", (RenderFragment)(text => text.AddContent(153, context.Title)));
                    cell.CloseComponent();
                    cell.OpenElement(154, "div");
                    cell.AddAttribute(155, "class", "risks-table-title-column-info");
                    cell.OpenComponent<BrirobexText>(156);
                    cell.AddComponentParameter(157, "Size", FontSize.Caption);
                    cell.AddComponentParameter(158, "Color", (FontColor?)FontColor.Secondary);
                    cell.AddComponentParameter(159, "Class", "risks-table-title-column-info-text");
                    // The caption under the title shows the risk type's localized description.
                    cell.AddAttribute(160, "ChildContent", (RenderFragment)(text => text.AddContent(161, context.Type.GetLocalizedDescription())));
                    cell.CloseComponent();
                    cell.CloseElement();
                    cell.CloseElement();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(162);
                row.AddAttribute(163, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<BrirobexText>(164);
                    cell.AddComponentParameter(165, "Size", FontSize.Body3);
                    cell.AddComponentParameter(166, "Color", (FontColor?)FontColor.Tertiary);
                    // The UTC date is converted to local time before formatting. A null
                    // DateReportedUtc short-circuits the whole chain to null, which leaves the
                    // cell without text.
                    cell.AddAttribute(167, "ChildContent", (RenderFragment)(text => text.AddContent(168, context.DateReportedUtc?.ToLocalTime().ToDateString())));
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(169);
                row.AddAttribute(170, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<BrirobexText>(171);
                    cell.AddComponentParameter(172, "Size", FontSize.Body3);
                    cell.AddComponentParameter(173, "Color", (FontColor?)FontColor.Tertiary);
                    cell.AddAttribute(174, "ChildContent", (RenderFragment)(badge =>
                    {
                        badge.OpenComponent<OpBadge>(175);
                        // The badge text is the upper-cased localized severity, and its color
                        // comes from the severity value.
                        badge.AddComponentParameter(176, "Text", context.Severity.GetLocalizedDescription().ToUpperInvariant());
                        badge.AddComponentParameter(177, "Color", context.Severity.GetSeverityBadgeColor());
                        badge.AddComponentParameter(178, "Variant", BadgeVariant.Primary);
                        badge.CloseComponent();
                    }));
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(179);
                row.AddAttribute(180, "ChildContent", (RenderFragment)(cell =>
                {
                    // Exactly one of the two ids is set, chosen by IsRiskRecord, so the property
                    // link points at either a risk or a risk record. For example, Id 42 with
                    // IsRiskRecord true gives riskId null and riskRecordId 42.
                    long? riskId = context.IsRiskRecord ? null : context.Id;
                    long? riskRecordId = context.IsRiskRecord ? context.Id : null;

                    cell.OpenElement(181, "div");
                    cell.AddAttribute(182, "class", "risks-table-cell-property");
                    cell.OpenComponent<MudLink>(183);
                    cell.AddComponentParameter(184, "Class", "risks-table-cell-property-text");
                    cell.AddComponentParameter(185, "href", PageUrls.Properties.Risks(context.PropertyId, riskId, riskRecordId, null));
                    // Stops the link's click from bubbling up to the row, so following the
                    // property link does not also fire OnTableRowClicked.
                    cell.AddEventStopPropagationAttribute(186, "onclick", true);
                    cell.AddAttribute(187, "ChildContent", (RenderFragment)(text => text.AddContent(188, context.PropertyName)));
                    cell.CloseComponent();
                    cell.CloseElement();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(189);
                row.AddAttribute(190, "ChildContent", (RenderFragment)(cell =>
                {
                    // Risk records get a read-only select, which matches OnRiskStatusChanged
                    // throwing for them.
                    cell.OpenComponent<OpStatusSelect<RiskDisplayStatusEnum>>(191);
                    cell.AddComponentParameter(192, "SelectedStatus", context.Status);
                    // The lambda captures this row's model, so the handler can change that model's
                    // Status in place.
                    cell.AddComponentParameter(193, "OnSelectedStatusChanged", EventCallback.Factory.Create<RiskDisplayStatusEnum>(this, status => OnRiskStatusChanged(context, status)));
                    cell.AddComponentParameter(194, "ExcludeList", _excludeStatusList);
                    cell.AddComponentParameter(195, "GetStatusColor", (Func<RiskDisplayStatusEnum, StatusSelectColor>)RiskDisplayStatusExtensions.GetStatusColor);
                    cell.AddComponentParameter(196, "IsReadonly", context.IsRiskRecord);
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(197);
                row.AddAttribute(198, "ChildContent", (RenderFragment)(cell =>
                {
                    // Rows whose status is None get no actions menu, and their last cell stays
                    // empty.
                    if (context.Status != RiskDisplayStatusEnum.None)
                    {
                        cell.OpenComponent<BrirobexMenu>(199);
                        cell.AddComponentParameter(200, "TransformOrigin", Origin.TopRight);
                        cell.AddComponentParameter(201, "AnchorOrigin", Origin.BottomRight);
                        cell.AddAttribute(202, "ChildContent", (RenderFragment)(menu =>
                        {
                            menu.OpenComponent<BrirobexMenuItem>(203);
                            menu.AddComponentParameter(204, "Icon", "icon-copy-06");
                            // The menu items only open dialogs. The copy or delete itself runs
                            // when a dialog invokes the callback registered for it below.
                            menu.AddComponentParameter(205, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenCopyRiskDialog(context)));
                            menu.AddAttribute(206, "ChildContent", (RenderFragment)(text => text.AddContent(207, Resource.CreateCopy)));
                            menu.CloseComponent();

                            menu.OpenComponent<BrirobexMenuItem>(208);
                            menu.AddComponentParameter(209, "Icon", "icon-trash-01");
                            menu.AddComponentParameter(210, "TextClass", "text-red-500");
                            menu.AddComponentParameter(211, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDeleteRiskDialog(context)));
                            menu.AddAttribute(212, "ChildContent", (RenderFragment)(text => text.AddContent(213, Resource.Delete)));
                            menu.CloseComponent();
                        }));
                        cell.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));

            // Keeps the table instance so ReloadTableData, status changes and deletes can ask it
            // to reload.
            builder.AddComponentReferenceCapture(214, value => _tableRef = (StandardTable<RiskSummaryModel>)value);
            builder.CloseComponent();
            builder.CloseElement();

            // The four dialogs are rendered after the wrapper div, not inside the table, and each
            // one is opened later through its captured reference.
            builder.OpenComponent<Dialogs.DismissRiskReportDialog>(215);
            builder.AddComponentParameter(216, "RiskReportDismissed", EventCallback.Factory.Create(this, OnRiskReportDismissed));
            builder.AddComponentReferenceCapture(217, value => _dismissRiskReportDialog = (Dialogs.DismissRiskReportDialog)value);
            builder.CloseComponent();

            builder.OpenComponent<Dialogs.PendingRiskActionDialog>(218);
            // Accepting a pending risk record forwards the id straight to the parent's EditRisk
            // callback.
            builder.AddComponentParameter(219, "OnAccept", EventCallback.Factory.Create<long>(this, EditRisk));
            // Dismissing here reloads the table, the same as dismissing a risk report.
            builder.AddComponentParameter(220, "OnDismissed", EventCallback.Factory.Create(this, OnRiskReportDismissed));
            builder.AddComponentReferenceCapture(221, value => _pendingRiskActionDialog = (Dialogs.PendingRiskActionDialog)value);
            builder.CloseComponent();

            // The delete dialog calls DeleteRisk with whichever model was passed to its Show.
            builder.OpenComponent<DeleteRiskDialog>(222);
            builder.AddComponentParameter(223, "DeleteEventCallback", EventCallback.Factory.Create<RiskSummaryModel>(this, DeleteRisk));
            builder.AddComponentReferenceCapture(224, value => _deleteRiskDialogRef = (DeleteRiskDialog)value);
            builder.CloseComponent();

            builder.OpenComponent<CopyRiskDialog>(225);
            builder.AddComponentParameter(226, "CompanyId", CompanyId);
            // The copy dialog receives CompanyId and reports the user's choice back through
            // CopyRisk.
            builder.AddComponentParameter(227, "RiskCopyEventCallback", EventCallback.Factory.Create<RiskCopyModel>(this, CopyRisk));
            builder.AddComponentReferenceCapture(228, value => _copyRiskDialogRef = (CopyRiskDialog)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// The role flags are recomputed on every parameter set, so a changed User shows up on the
        /// next render. For example, a team leader who is also a company admin gets both flags
        /// false. A team leader who is not an admin gets _userShouldAddVisitedProperty true and
        /// _userIsCompanyMember false.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            _userShouldAddVisitedProperty = User.IsTeamLeader && !User.IsCompanyAdmin;
            _userIsCompanyMember = !User.IsTeamLeader && !User.IsCompanyAdmin && !User.IsPropertyAdminInAnyTeamForActiveCompany;
        }

        private async Task OnRiskReportDismissed()
        {
            await ReloadTableData();
        }

        /// <summary>
        /// Public so a parent holding a component reference can request a reload. It throws a
        /// NullReferenceException if called before the first render has captured _tableRef.
        /// </summary>
        public async Task ReloadTableData()
        {
            await _tableRef.ReloadServerData();
        }

        /// <summary>
        /// Rejects None and risk records with ArgumentOutOfRangeException before any change is
        /// made. The select already offers neither of these, so reaching the throw means a caller
        /// went around those guards.
        /// </summary>
        private async Task OnRiskStatusChanged(RiskSummaryModel riskSummaryModel, RiskDisplayStatusEnum status)
        {
            if (status == RiskDisplayStatusEnum.None || riskSummaryModel.IsRiskRecord)
            {
                throw new ArgumentOutOfRangeException(nameof(status));
            }

            // Choosing the status the row already has does nothing: there is no service call, no
            // reload and no snackbar.
            if (riskSummaryModel.Status == status)
            {
                return;
            }

            // Status is changed before the service call so the select shows the new value while
            // the call runs. oldState is kept so the value can be put back.
            RiskDisplayStatusEnum oldState = riskSummaryModel.Status;
            riskSummaryModel.Status = status;

            // The display status is mapped to a mitigation state for the request. A false result
            // means the update was not accepted.
            bool isValidResultToDash = await RisksService.UpdateRiskStatus(riskSummaryModel.Id, new RiskUpdateStatusDto
            {
                State = status.GetMitigationState()
            });

            // On failure the previous status is restored and nothing else happens, so the row does
            // not keep a status that was not saved.
            if (!isValidResultToDash)
            {
                riskSummaryModel.Status = oldState;
                return;
            }

            // On success the table reloads its data through the captured table reference, and only
            // then is the confirmation shown.
            await _tableRef.ReloadServerData();

            Snackbar.Add(Resource.RiskStatusUpdated, Severity.Success);
        }

        private async Task OpenDeleteRiskDialog(RiskSummaryModel riskSummaryModel)
        {
            await _deleteRiskDialogRef.Show(riskSummaryModel);
        }

        /// <summary>
        /// The delete is addressed by the row's property id and risk id. On success only the
        /// current page is reloaded, through ReloadCurrentPageData instead of ReloadServerData. A
        /// false result shows no message.
        /// </summary>
        private async Task DeleteRisk(RiskSummaryModel riskSummary)
        {
            bool success = await RisksService.DeleteRisk(riskSummary.PropertyId, riskSummary.Id);

            if (success)
            {
                await _tableRef.ReloadCurrentPageData();
                Snackbar.Add(Resource.Deleted, Severity.Success);
            }
        }

        /// <summary>
        /// Plain risks go straight to EditRisk. Risk records open the pending-action dialog, whose
        /// accept also reaches EditRisk and whose dismissal reloads the table.
        /// </summary>
        private async Task OnTableRowClicked(TableRowClickEventArgs<RiskSummaryModel> args)
        {
            if (!args.Item.IsRiskRecord)
            {
                await EditRisk.InvokeAsync(args.Item.Id);
            }
            else
            {
                await _pendingRiskActionDialog.Show(args.Item);
            }
        }

        private async Task OpenCopyRiskDialog(RiskSummaryModel riskSummaryModel)
        {
            await _copyRiskDialogRef.Show(riskSummaryModel);
        }

        /// <summary>
        /// An empty target list is logged as an error through Serilog and dropped without a service
        /// call. Otherwise the source risk is copied from its own property to each listed property
        /// id. On success the snackbar is shown before the table reloads. On a false result nothing
        /// is shown.
        /// </summary>
        private async Task CopyRisk(RiskCopyModel riskCopyModel)
        {
            if (riskCopyModel.PropertIdsToCopyTo.Count == 0)
            {
                Serilog.Log.Error("No properties selected to copy risk to.");
                return;
            }

            bool isSuccessful = await PropertyRiskService.CopyRiskToProperties(riskCopyModel.Risk.PropertyId, riskCopyModel.Risk.Id, riskCopyModel.PropertIdsToCopyTo);

            if (isSuccessful)
            {
                Snackbar.Add(Resource.CopiedSuccessfully, Severity.Success);
                await ReloadTableData();
            }
        }
    }
}
