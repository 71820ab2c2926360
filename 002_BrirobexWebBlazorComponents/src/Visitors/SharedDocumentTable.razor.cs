/*
 * Renders a visitor's shared documents as a sortable table with a verification checkbox on each
 * row. Ticking a box verifies the document at once through the visitor service. Unticking only
 * stores a revert action and opens a confirmation dialog, which runs that action to remove the
 * verification. Removed documents get a deleted row class and no checkbox, and an empty list shows
 * a document icon with a message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Portable.Dtos.Documents;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using PortableStringExtensions = BriroBex.Portable.Common.Extensions.StringExtensions;

namespace Brirobex.WebBlazor.Components.Visitors;

public class SharedDocumentTable : ComponentBase
{
    [Inject]
    private IVisitorService VisitorService { get; set; }
    
    [Inject]
    private ISnackbar Snackbar { get; set; }
    
    [Parameter]
    public List<SharedDocumentDetailsDto> SharedDocumentDetails { get; set; } = new();
    [Parameter]
    public long PropertyId { get; set; }
    [Parameter]
    public long UserId { get; set; }

    /// <summary>
    /// Action the revert dialog runs on confirmation. It is replaced on each untick, so it always
    /// targets the last unticked document.
    /// </summary>
    private System.Func<Task> _revertFunc;
    private bool _revertDialogVisible;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog is rendered before the table and receives the current revert action and
        // visibility on every render.
        builder.OpenComponent<RevertDialog>(0);
        builder.AddComponentParameter(1, "RevertFunc", _revertFunc);
        builder.AddComponentParameter(2, "DialogHeader", Resource.RemoveDocumentVerification);
        builder.AddComponentParameter(3, "DialogMessage", Resource.DoYouWantToRemoveVerificationForThisDocument);
        builder.AddComponentParameter(4, "IsVisible", _revertDialogVisible);
        builder.AddComponentParameter(5, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool visible) => _revertDialogVisible = visible));
        builder.CloseComponent();

        builder.OpenComponent<StandardTable<SharedDocumentDetailsDto>>(6);
        builder.AddComponentParameter(7, "Items", SharedDocumentDetails);
        // The row class depends only on the removed flag.
        builder.AddComponentParameter(8, "RowClassFunc", new System.Func<SharedDocumentDetailsDto, int, string>(DeletedRowClassFunc));
        builder.AddComponentParameter(9, "Heading", Resource.VisitorsTabDocumentsHeader);
        builder.AddComponentParameter(10, "Style", "padding-bottom: 20px");
        builder.AddComponentParameter(11, "DataEmptyStateContent", (RenderFragment)RenderEmptyState);
        builder.AddComponentParameter(12, "HeaderContent", (RenderFragment)RenderHeader);
        builder.AddComponentParameter(13, "RowTemplate", (RenderFragment<SharedDocumentDetailsDto>)RenderRow);
        builder.CloseComponent();
    }

    private void RenderEmptyState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        // The heading fills the visitor message with the title-cased Documents label.
        builder.AddComponentParameter(1, "Heading",
            string.Format(Resource.YourVisitorDoesntHaveAny, PortableStringExtensions.ToTitleCase(Resource.Documents)));
        builder.AddComponentParameter(2, "Icon", (RenderFragment)(iconBuilder =>
        {
            iconBuilder.OpenComponent<IconCircle>(0);
            iconBuilder.AddComponentParameter(1, "Icon", "icon-file-04");
            iconBuilder.AddComponentParameter(2, "Size", 104);
            iconBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Seven sortable headers in the same order as the cells in RenderRow. Only date added starts
    /// sorted, descending, which puts the newest first.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        RenderSortableHeader(builder, x => x.Name, Resource.NameHeader);
        RenderSortableHeader(builder, x => x.Type, Resource.Type);
        RenderSortableHeader(builder, x => x.DateAddedUtc, Resource.Added, SortDirection.Descending);
        RenderSortableHeader(builder, x => x.ExpiryDateUtc, Resource.Expiry);
        RenderSortableHeader(builder, x => x.VerifiedAtUtc, Resource.VerifiedDate);
        RenderSortableHeader(builder, x => x.VerifiedByName, Resource.VerifiedBy);
        RenderSortableHeader(builder, x => x.IsVerified, Resource.Verified);
    }

    /// <summary>
    /// Wraps a sort label in a header cell. InitialDirection is passed only when given, so the
    /// other columns keep the sort label's default.
    /// </summary>
    private static void RenderSortableHeader(RenderTreeBuilder builder, System.Func<SharedDocumentDetailsDto, object> sortBy,
        string label, SortDirection? initialDirection = null)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<MudTableSortLabel<SharedDocumentDetailsDto>>(0);
            headerBuilder.AddComponentParameter(1, "SortBy", sortBy);
            if(initialDirection.HasValue)
            {
                headerBuilder.AddComponentParameter(2, "InitialDirection", initialDirection.Value);
            }
            headerBuilder.AddComponentParameter(3, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, label)));
            headerBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one row per document; each cell's DataLabel uses the same label as its column header.
    /// </summary>
    private RenderFragment RenderRow(SharedDocumentDetailsDto document) => builder =>
    {
        RenderCell(builder, Resource.NameHeader, cell => cell.AddContent(0, document.Name));
        RenderCell(builder, Resource.Type, cell => cell.AddContent(0, document.Type.GetDescriptionFromEnumValue()));
        RenderCell(builder, Resource.Added, cell => cell.AddContent(0, document.DateAddedUtc.UtcToLocalDateString()));
        RenderCell(builder, Resource.Expiry, cell =>
        {
            cell.OpenElement(0, "div");
            // Compares against the current UTC time, time of day included, so a document that
            // expired earlier today is already marked expired.
            cell.AddAttribute(1, "class", document.ExpiryDateUtc < DateTime.UtcNow ? "expired" : "");
            cell.AddAttribute(2, "b-e8w45w8pof");
            cell.AddContent(3, document.ExpiryDateUtc.UtcToLocalDateString());
            cell.CloseElement();
        });
        RenderCell(builder, Resource.VerifiedDate, cell =>
        {
            // The date cell stays empty for unverified documents.
            if(document.VerifiedAtUtc.HasValue)
            {
                cell.AddContent(0, document.VerifiedAtUtc.Value.UtcToLocalDateString());
            }
        });
        RenderCell(builder, Resource.VerifiedBy, cell => cell.AddContent(0, document.VerifiedByName));
        RenderCell(builder, Resource.Verified, cell =>
        {
            // Removed documents get no checkbox, so they cannot be verified or reverted from the
            // table.
            if(!document.IsRemoved)
            {
                cell.OpenComponent<MudCheckBox<bool>>(0);
                // The box is controlled: Value comes from document.IsVerified, so an untick leaves
                // it ticked until the confirmed revert sets the flag to false.
                cell.AddComponentParameter(1, "ValueChanged",
                    EventCallback.Factory.Create<bool>(this, new System.Func<bool, Task>(ticked => VerifyCheckboxTicked(document, ticked))));
                cell.AddComponentParameter(2, "Value", document.IsVerified);
                cell.AddComponentParameter(3, "Class", "cell-content");
                cell.AddComponentParameter(4, "Color", Color.Primary);
                cell.CloseComponent();
            }
        });
    };

    private static void RenderCell(RenderTreeBuilder builder, string dataLabel, RenderFragment content)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", dataLabel);
        builder.AddComponentParameter(2, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Ticking verifies at once; unticking defers the revert by capturing the document in
    /// _revertFunc and opening the dialog.
    /// </summary>
    private async Task VerifyCheckboxTicked(SharedDocumentDetailsDto document, bool toVerify)
    {
        if(toVerify)
        {
            await Verify(document, true);
        }
        else
        {
            _revertFunc = async () => await Verify(document, false);
            _revertDialogVisible = true;
        }
    }

    /// <summary>
    /// Sends the request with Revert set for an untick, then sets the local IsVerified flag once
    /// the call completes; the call's result is not read.
    /// </summary>
    private async Task Verify(SharedDocumentDetailsDto document, bool toVerify)
    {
        await VisitorService.VisitorDocumentVerification(PropertyId, new VerifyDocumentDto
        {
            VisitingUserId = UserId,
            DocumentId = document.DocumentId,
            Revert = !toVerify
        });
        document.IsVerified = toVerify;
    }

    /// <summary>
    /// The row number is not used; only IsRemoved chooses the class.
    /// </summary>
    private string DeletedRowClassFunc(SharedDocumentDetailsDto document, int rowNumber)
    {
        return document.IsRemoved ? "deleted" : "";
    }

}
