/*
 * Builds a company's dismissed-risks page directly in a render tree. The page has a back button to
 * the company risks list, a header, a paged table of dismissed risks and two dialogs. The table
 * fetches each page through LoadPageData, which turns the table's sort label and direction into a
 * filter for RisksService. Clicking a row opens the record dialog. The undo action in the table
 * and the action in the record dialog both open the undo confirmation dialog, and confirming there
 * restores the risk, shows a snackbar and reloads the table. All three component references are
 * captured during rendering and are used only by event handlers that fire after it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Interfaces;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Risks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Risk.CompanyRisks;

namespace Brirobex.WebBlazor.Client.Pages.Risks
{
    [Route("/companies/{CompanyId:long}/dismissed-risks")]
    public class DismissedRisksPage : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to each element so that style rules scoped with this same
        /// attribute apply to them; changing it on one side only detaches the page's styles.
        /// </summary>
        private const string CssScope = "b-jxy53gtc73";

        /// <summary>
        /// These three references are filled by the reference captures in BuildRenderTree and stay
        /// null until the first render, which is why the handlers dereference them with the
        /// null-forgiving operator.
        /// </summary>
        private DismissedRiskRecordDialog? _dismissedRiskRecordDialog;
        private UndoDismissActionDialog? _undoDismissActionDialog;
        private DismissedRiskRecordsTable? _dismissedRiskRecordsTableRef;

        [Inject]
        private ISnackbar SnackBar { get; set; } = default!;

        [Inject]
        private IPropertyRiskReportService PropertyRiskReportService { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private IRisksService RisksService { get; set; } = default!;

        [Parameter]
        public long CompanyId { get; set; }

        /// <summary>
        /// Each sequence number is a fixed literal that the renderer uses to match frames between
        /// renders, so numbers must stay unique and in source order; the ChildContent lambdas build
        /// separate fragments but continue the same numbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", "Dismissed Risks");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dismissed-risks-page");
            builder.AddAttribute(5, CssScope);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "dismissed-risks-page-container");
            builder.AddAttribute(8, CssScope);

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex mb-3");
            builder.AddAttribute(11, CssScope);

            builder.OpenComponent<MudButton>(12);
            // The back button always targets the company's risks list for the route CompanyId, not
            // the browser history.
            builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => NavigationManager.NavigateTo(PageUrls.Companies.Risks(CompanyId))));
            builder.AddComponentParameter(14, "StartIcon", "icon2-chevron-left");
            builder.AddComponentParameter(15, "Class", "back-button");
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(buttonContent =>
            {
                buttonContent.OpenComponent<MudText>(17);
                buttonContent.AddComponentParameter(18, "Typo", Typo.body2);
                buttonContent.AddAttribute(19, "ChildContent", (RenderFragment)(textContent =>
                    textContent.AddContent(20, Resource.Back)));
                buttonContent.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n\r\n        ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "dismissed-risks-page-header mb-1");
            builder.AddAttribute(24, CssScope);
            builder.OpenComponent<BrirobexText>(25);
            builder.AddComponentParameter(26, "Size", FontSize.ExtraLarge);
            builder.AddComponentParameter(27, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(28, "Color", (FontColor?)FontColor.Primary);
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(headerContent =>
                headerContent.AddContent(30, Resource.Dismissed)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n\r\n        ");

            builder.OpenComponent<DismissedRiskRecordsTable>(32);
            builder.AddComponentParameter(33, "CompanyId", CompanyId);
            // The table calls this delegate whenever it needs a page, passing skip, take and the
            // current sort, so paging and sorting happen on the server.
            builder.AddComponentParameter(34, "GetServerData",
                new StandardTable<DismissedRiskSummaryModel>.GetBatch(LoadPageData));
            builder.AddComponentParameter(35, "RowClicked",
                EventCallback.Factory.Create<DismissedRiskSummaryModel>(this, OnTableRowClicked));
            builder.AddComponentParameter(36, "UndoClicked",
                EventCallback.Factory.Create<DismissedRiskSummaryModel>(this, OnUndoClicked));
            // This reference lets OnUndoDismissedClicked ask the table to reload after a restore.
            builder.AddComponentReferenceCapture(37,
                table => _dismissedRiskRecordsTableRef = (DismissedRiskRecordsTable)table);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(38, "\r\n\r\n");

            builder.OpenComponent<DismissedRiskRecordDialog>(39);
            // The record dialog's DismissClicked goes to the same handler as the table's undo
            // button, so it opens the confirmation dialog rather than restoring the risk directly.
            builder.AddComponentParameter(40, "DismissClicked",
                EventCallback.Factory.Create<DismissedRiskSummaryModel>(this, OnUndoClicked));
            builder.AddComponentReferenceCapture(41,
                dialog => _dismissedRiskRecordDialog = (DismissedRiskRecordDialog)dialog);
            builder.CloseComponent();
            builder.AddMarkupContent(42, "\r\n\r\n");

            builder.OpenComponent<UndoDismissActionDialog>(43);
            builder.AddComponentParameter(44, "UndoClicked",
                EventCallback.Factory.Create<DismissedRiskSummaryModel>(this, OnUndoDismissedClicked));
            builder.AddComponentReferenceCapture(45,
                dialog => _undoDismissActionDialog = (UndoDismissActionDialog)dialog);
            builder.CloseComponent();
        }

        private async Task<IBatch<DismissedRiskSummaryModel>>
            LoadPageData(int skip, int take, SortDirection sortDirection, string sortLabel)
        {
            // Enum.Parse is case-sensitive by name and throws if the table's sort label does not
            // name a DismissedRisksSortColumn member, so column sort labels must match the enum
            // names exactly.
            var sortColumn = Enum.Parse<DismissedRisksSortColumn>(sortLabel);
            // Any direction other than Descending, including none, is sent as ascending; for
            // example, the third page of ten rows sorted descending arrives as skip 20, take 10
            // and produces Skip=20, Take=10, SortDescending=true.
            var isSortDescending = sortDirection == SortDirection.Descending;
            
            var pagedData =
                await RisksService.GetPaginatedDismissedRiskSummary(
                    CompanyId, 
                    new DismissedRisksFilterDto()
                    {
                        Skip = skip,
                        Take = take,
                        SortColumn = sortColumn,
                        SortDescending = isSortDescending
                    });

            // The DTO page is converted to the model batch type that the table's GetBatch delegate
            // expects.
            return pagedData.ToModel();
        }

        private async Task OnTableRowClicked(DismissedRiskSummaryModel dismissedRiskSummaryModel)
        {
            await _dismissedRiskRecordDialog!.Show(dismissedRiskSummaryModel);
        }
        
        private async Task OnUndoClicked(DismissedRiskSummaryModel dismissedRiskSummaryModel)
        {
            await _undoDismissActionDialog!.Show(dismissedRiskSummaryModel);
        }

        /// <summary>
        /// The restore is awaited first, so if it throws, neither the success snackbar nor the
        /// reload runs; the reload afterwards refreshes the table from the server so it reflects
        /// the restore.
        /// </summary>
        private async Task OnUndoDismissedClicked(DismissedRiskSummaryModel dismissedRiskSummaryModel)
        {
            await PropertyRiskReportService.RestoreRiskReport(dismissedRiskSummaryModel.PropertyId,
                dismissedRiskSummaryModel.Id);
            SnackBar.Add(Resource.RiskRestoredToPending, Severity.Success);
            
            await _dismissedRiskRecordsTableRef!.ReloadTableData();
        }
    }
}
