/*
 * Renders one movement as a group of table rows. The first row is the main row: date, source,
 * destination, one cell per tag question, an expand button and an actions menu. When the movement
 * is expanded, it adds a notes row, an edit-history header and one row per history entry. Each
 * history entry is compared with the entry after it in the list, so changed cells are highlighted
 * and deleted entries are styled as deleted. Expanding flips the shared Movement.Expanded flag
 * before notifying the parent, and edit and delete are forwarded through callbacks. Dates are
 * shown in the destination's time zone, else the source's, else UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Components.OSI
{
	/// <summary>
	/// Builds its render tree by hand, so the sequence numbers inside each builder method and
	/// lambda must stay constant and increasing for Blazor's diffing to match frames between
	/// renders.
	/// </summary>
	public class MovementRow : ComponentBase
    {
        /// <summary>
        /// SVG markup passed as the button's EndIcon while the movement is expanded; the next
        /// constant is used while it is collapsed.
        /// </summary>
        private const string ArrowUpIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7 14l5-5 5 5z\"/>";
        private const string ArrowDownIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7 10l5 5 5-5z\"/>";
        /// <summary>
        /// Inline style shared by the "Notes" label and the edit-history header text.
        /// </summary>
        private const string BoldStyle = "font-weight: var(--font-weight-bold);";

        /// <summary>
        /// When this or its Dto is null, nothing is rendered at all. Its Expanded flag is read to
        /// decide which rows appear and is flipped in place by ExpandClicked.
        /// </summary>
        [Parameter]
        public MovementsPageContent.MovementModel Movement { get; set; }

        /// <summary>
        /// Question keys, one cell per entry in both the main row and each edit row. Must not be
        /// null, because ColCount and both loops dereference it.
        /// </summary>
        [Parameter]
        public List<string> Tags { get; set; }

        /// <summary>
        /// Only its parity matters, through BackgroundStripeClass.
        /// </summary>
        [Parameter]
        public int Index { get; set; }

        /// <summary>
        /// Raised after Expanded has already been toggled, so the handler receives the model in its
        /// new state.
        /// </summary>
        [Parameter]
        public EventCallback<MovementsPageContent.MovementModel> OnExpandClick { get; set; }

        [Parameter]
        public EventCallback<ViewMovementDto> OnEditClick { get; set; }

        /// <summary>
        /// Receives only the movement's Id, not the DTO.
        /// </summary>
        [Parameter]
        public EventCallback<long> OnDeleteClick { get; set; }

        /// <summary>
        /// Five fixed cells (date, source, destination, expand, actions) plus one per tag, e.g. 3
        /// tags gives 8. Used as the colspan so the notes and header rows span the full row width.
        /// </summary>
        private int ColCount => 5 + Tags.Count;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Movement?.Dto == null)
            {
                return;
            }

            // Falls back step by step: destination property's zone, then source property's zone,
            // then "UTC". EditedByString repeats the same chain.
            var timeZone = Movement.Dto.Destination?.Property?.TimeZone ?? Movement.Dto.Source?.Property?.TimeZone ?? "UTC";

            builder.OpenElement(0, "div");
            // display: contents keeps the wrapper from generating a box of its own, so the rows
            // inside lay out as part of the surrounding table.
            builder.AddAttribute(1, "style", "display: contents");

            builder.OpenComponent<MudTr>(2);
            // Every row of this movement gets the same stripe class, so detail rows share the main
            // row's background.
            builder.AddComponentParameter(3, "Class", BackgroundStripeClass());
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(row => BuildMainRow(row, timeZone)));
            builder.CloseComponent();

            if (Movement.Expanded)
            {
                // The notes row appears only for non-blank notes. Whitespace-only notes are
                // skipped, matching the check in BuildExpandButton.
                if (!string.IsNullOrWhiteSpace(Movement.Dto.Notes))
                {
                    builder.OpenComponent<MudTr>(5);
                    builder.AddComponentParameter(6, "Class", BackgroundStripeClass());
                    builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildNotesRow);
                    builder.CloseComponent();
                }

                // A null history is treated as empty, so no header or edit rows are produced.
                var editHistory = Movement.Dto.EditHistory ?? new List<ViewMovementEditHistoryDto>();

                if (editHistory.Any())
                {
                    builder.OpenComponent<MudTr>(8);
                    builder.AddComponentParameter(9, "Class", BackgroundStripeClass());
                    builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildEditHistoryHeaderRow);
                    builder.CloseComponent();
                }

                // Each entry is compared with the one after it. For 3 entries: 0 vs 1, 1 vs 2, and
                // entry 2 (the last) is treated as the original and labelled as created.
                for (var i = 0; i < editHistory.Count; i++)
                {
                    var movementEdit = editHistory[i];
                    var isOriginal = i == editHistory.Count - 1;
                    // The original has no predecessor, so it gets a blank entry whose empty answer
                    // dictionary keeps the dictionary lookups in EqualAnswers from dereferencing
                    // null. isOriginal also disables change marking for it.
                    var previousMovement = isOriginal
                        ? new ViewMovementEditHistoryDto { CustomerQuestionAnswers = new Dictionary<string, List<string>>() }
                        : editHistory[i + 1];

                    builder.OpenComponent<MudTr>(11);
                    builder.AddComponentParameter(12, "Class", BackgroundStripeClass());
                    builder.AddAttribute(13, "ChildContent",
                        (RenderFragment)(row => BuildEditRow(row, movementEdit, previousMovement, isOriginal, timeZone)));
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
        }

        /// <summary>
        /// The main row only ever shows deleted or normal styling, because it passes wasChanged
        /// false. A deleted movement gives "deleted-text row-content".
        /// </summary>
        private void BuildMainRow(RenderTreeBuilder builder, string timeZone)
        {
            var textClass = GetClass(GetCellType(Movement.Dto.DeletedUtc, false)) + "row-content";

            builder.OpenComponent<MudTd>(0);
            builder.AddComponentParameter(1, "DataLabel", Resource.Date);
            builder.AddComponentParameter(2, "class", "main-row-cell");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(0, "div");
                cell.OpenComponent<MudText>(1);
                cell.AddComponentParameter(2, "Class", textClass);
                cell.AddAttribute(3, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, Movement.Dto.MovementDateUtc.UtcToTimeZoneDateString(timeZone))));
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(4);
            builder.AddComponentParameter(5, "DataLabel", Resource.SourceProperty);
            builder.AddComponentParameter(6, "class", "main-row-cell");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(0, "div");
                cell.AddAttribute(1, "class", "row-container");
                cell.OpenComponent<MudText>(2);
                cell.AddComponentParameter(3, "Class", textClass);
                cell.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, Movement.Dto.Source?.Property?.Name)));
                cell.CloseComponent();
                cell.OpenComponent<MudText>(5);
                cell.AddComponentParameter(6, "Class", textClass);
                cell.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, Movement.Dto.Source?.IndustryId)));
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(8);
            builder.AddComponentParameter(9, "DataLabel", Resource.DestinationProperty);
            builder.AddComponentParameter(10, "class", "main-row-cell");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(0, "div");
                cell.AddAttribute(1, "class", "row-container");
                cell.OpenComponent<MudText>(2);
                cell.AddComponentParameter(3, "Class", textClass);
                cell.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, Movement.Dto.Destination?.Property?.Name)));
                cell.CloseComponent();
                cell.OpenComponent<MudText>(5);
                cell.AddComponentParameter(6, "Class", textClass);
                cell.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, Movement.Dto.Destination?.IndustryId)));
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            // One cell per tag. A missing answer dictionary or missing key falls back to an empty
            // list, which FormatAnswers renders as an empty string.
            foreach (var question in Tags)
            {
                builder.OpenComponent<MudTd>(12);
                // Capitalize is applied only when the tag is non-null; a null tag yields a null
                // DataLabel.
                builder.AddComponentParameter(13, "DataLabel", question?.Capitalize());
                builder.AddComponentParameter(14, "class", "main-row-cell");
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenElement(0, "div");
                    cell.AddAttribute(1, "class", "row-container");
                    cell.OpenComponent<MudText>(2);
                    cell.AddComponentParameter(3, "Class", textClass);
                    cell.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(0, FormatAnswers(
                            Movement.Dto.CustomerQuestionAnswers?.GetValueOrDefault(question) ?? new List<string>()))));
                    cell.CloseComponent();
                    cell.CloseElement();
                }));
                builder.CloseComponent();
            }

            // Shares the edited-by-person-column class with the edit rows, so the expand button
            // sits in the same column as the "edited by" text below it.
            builder.OpenComponent<MudTd>(16);
            builder.AddComponentParameter(17, "class", "main-row-cell edited-by-person-column");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)BuildExpandButton);
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(19);
            builder.AddComponentParameter(20, "class", "main-row-cell");
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildActionsMenu);
            builder.CloseComponent();
        }

        /// <summary>
        /// Shows the button only when there is something to expand: non-blank notes or at least one
        /// history entry. These are the same conditions BuildRenderTree uses to add detail rows.
        /// Otherwise the cell is left empty.
        /// </summary>
        private void BuildExpandButton(RenderTreeBuilder builder)
        {
            var hasDetails = !string.IsNullOrWhiteSpace(Movement.Dto.Notes) || Movement.Dto.EditHistory?.Any() == true;
            if (!hasDetails)
            {
                return;
            }

            builder.OpenComponent<BrirobexButton>(0);
            builder.AddComponentParameter(1, "Type", Enums.ButtonType.Secondary);
            builder.AddComponentParameter(2, "EndIcon", Movement.Expanded ? ArrowUpIcon : ArrowDownIcon);
            // The callback is created with this component as receiver, so Blazor re-renders it
            // after ExpandClicked completes and the icon and label flip.
            builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ExpandClicked));
            builder.AddComponentParameter(4, "Style", "white-space: nowrap;");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // Label reads "Hide" or "Show", a space, then the localized resource text.
                content.AddContent(0, Movement.Expanded ? "Hide" : "Show");
                content.AddContent(1, " ");
                content.AddContent(2, Resource.ContactDetails);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Edit passes the whole DTO to the parent. Delete passes only the Id and is disabled once
        /// the movement has a deletion timestamp, so an already deleted movement cannot be deleted
        /// again from here.
        /// </summary>
        private void BuildActionsMenu(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudMenu>(0);
            builder.AddComponentParameter(1, "Icon", "icon-dots-vertical");
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "AnchorOrigin", Origin.CenterCenter);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<MudMenuItem>(0);
                menu.AddComponentParameter(1, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnEditClick.InvokeAsync(Movement.Dto)));
                menu.AddAttribute(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, Resource.Edit)));
                menu.CloseComponent();

                menu.OpenComponent<MudMenuItem>(3);
                menu.AddComponentParameter(4, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDeleteClick.InvokeAsync(Movement.Dto.Id)));
                menu.AddComponentParameter(5, "Disabled", Movement.Dto.DeletedUtc.HasValue);
                menu.AddAttribute(6, "ChildContent", (RenderFragment)(item => item.AddContent(0, Resource.Delete)));
                menu.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// A single cell spanning ColCount columns, holding an info alert with a bold label
        /// followed by the notes text.
        /// </summary>
        private void BuildNotesRow(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "colspan", ColCount);
            builder.OpenComponent<MudAlert>(2);
            builder.AddComponentParameter(3, "Severity", Severity.Info);
            builder.AddComponentParameter(4, "class", "mx-4");
            builder.AddComponentParameter(5, "NoIcon", true);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(alert =>
            {
                alert.OpenElement(0, "div");
                alert.AddAttribute(1, "class", "d-flex");

                alert.OpenComponent<MudText>(2);
                alert.AddComponentParameter(3, "Typo", Typo.body1);
                alert.AddComponentParameter(4, "Color", Color.Default);
                alert.AddComponentParameter(5, "Style", BoldStyle);
                alert.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.Notes)));
                alert.CloseComponent();

                alert.OpenComponent<MudText>(7);
                alert.AddComponentParameter(8, "Typo", Typo.body1);
                alert.AddComponentParameter(9, "Color", Color.Default);
                alert.AddComponentParameter(10, "Class", "ml-8");
                alert.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(0, Movement.Dto.Notes)));
                alert.CloseComponent();

                alert.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Full-width cell holding the bold edit-history title, shown above the history entries.
        /// </summary>
        private void BuildEditHistoryHeaderRow(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "colspan", ColCount);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex pa-4");
            builder.OpenComponent<MudText>(4);
            builder.AddComponentParameter(5, "Typo", Typo.body1);
            builder.AddComponentParameter(6, "Style", BoldStyle);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.EditHistory)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits cells in the same order and number as the main row (date, source, destination,
        /// tags, edited-by, empty actions cell), so columns line up. For each cell, a deleted entry
        /// overrides the changed highlight.
        /// </summary>
        private void BuildEditRow(RenderTreeBuilder builder, ViewMovementEditHistoryDto movementEdit,
            ViewMovementEditHistoryDto previousMovement, bool isOriginal, string timeZone)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddComponentParameter(1, "DataLabel", Resource.Date);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell =>
            {
                // Dates are compared directly with the predecessor's. The isOriginal check
                // prevents the original from being marked changed against the blank entry.
                var type = GetCellType(movementEdit.DeletedUtc,
                    !isOriginal && movementEdit.MovementDateUtc != previousMovement.MovementDateUtc);

                cell.OpenElement(0, "div");
                cell.OpenComponent<MudText>(1);
                cell.AddComponentParameter(2, "Typo", Typo.body1);
                cell.AddComponentParameter(3, "Class", GetClass(type) + "row-content");
                cell.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, movementEdit.MovementDateUtc.UtcToTimeZoneDateString(timeZone))));
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(3);
            builder.AddComponentParameter(4, "DataLabel", Resource.SourceProperty);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cell =>
            {
                // Source counts as changed when the industry id or property name differs; see
                // EqualProperty for how nulls compare.
                var type = GetCellType(movementEdit.DeletedUtc,
                    !isOriginal && !EqualProperty(movementEdit.Source, previousMovement.Source));
                var textClass = GetClass(type) + "row-content";

                cell.OpenElement(0, "div");
                cell.AddAttribute(1, "class", "row-container");
                cell.OpenComponent<MudText>(2);
                cell.AddComponentParameter(3, "Typo", Typo.body1);
                cell.AddComponentParameter(4, "Class", textClass);
                cell.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, movementEdit.Source?.Property?.Name)));
                cell.CloseComponent();
                cell.OpenComponent<MudText>(6);
                cell.AddComponentParameter(7, "Typo", Typo.body1);
                cell.AddComponentParameter(8, "Class", textClass);
                cell.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, movementEdit.Source?.IndustryId)));
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(6);
            builder.AddComponentParameter(7, "DataLabel", Resource.DestinationProperty);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(cell =>
            {
                var type = GetCellType(movementEdit.DeletedUtc,
                    !isOriginal && !EqualProperty(movementEdit.Destination, previousMovement.Destination));
                var textClass = GetClass(type) + "row-content";

                cell.OpenElement(0, "div");
                cell.AddAttribute(1, "class", "row-container");
                cell.OpenComponent<MudText>(2);
                cell.AddComponentParameter(3, "Typo", Typo.body1);
                cell.AddComponentParameter(4, "Class", textClass);
                cell.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, movementEdit.Destination?.Property?.Name)));
                cell.CloseComponent();
                cell.OpenComponent<MudText>(6);
                cell.AddComponentParameter(7, "Typo", Typo.body1);
                cell.AddComponentParameter(8, "Class", textClass);
                cell.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, movementEdit.Destination?.IndustryId)));
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();

            foreach (var question in Tags)
            {
                // Computed outside the cell lambda, once per tag per entry, by comparing the
                // sorted answer lists of this entry and its predecessor.
                var type = GetCellType(movementEdit.DeletedUtc,
                    !isOriginal && !EqualAnswers(movementEdit, previousMovement, question));

                builder.OpenComponent<MudTd>(9);
                builder.AddComponentParameter(10, "DataLabel", question?.Capitalize());
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenElement(0, "div");
                    cell.AddAttribute(1, "class", "row-container");
                    cell.OpenComponent<MudText>(2);
                    cell.AddComponentParameter(3, "Typo", Typo.body1);
                    cell.AddComponentParameter(4, "Class", GetClass(type) + "row-content");
                    cell.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(0, FormatAnswers(movementEdit.CustomerQuestionAnswers.GetValueOrDefault(question)))));
                    cell.CloseComponent();
                    cell.CloseElement();
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudTd>(12);
            builder.AddComponentParameter(13, "class", "edited-by-person-column");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(0);
                cell.AddAttribute(1, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, EditedByString(movementEdit, isOriginal))));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            // Empty cell standing in for the main row's actions column, keeping the column count
            // equal.
            builder.OpenComponent<MudTd>(15);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sorts with the default string ordering and joins with ", ", e.g. ["b", "a"] becomes "a,
        /// b". A null list becomes an empty string.
        /// </summary>
        private string FormatAnswers(List<string> answers)
        {
            return answers != null
                ? string.Join(", ", answers.OrderBy(s => s))
                : "";
        }
        
        /// <summary>
        /// Indexes 0, 2, 4 get the striped class; odd indexes get none.
        /// </summary>
        private string BackgroundStripeClass()
        {
            return Index % 2 == 0 ? "background-row" : "";
        }

        /// <summary>
        /// Deleted takes precedence over Created, which takes precedence over Edited. A deleted
        /// original is therefore labelled deleted.
        /// </summary>
        private string EditedByString(ViewMovementEditHistoryDto movement, bool isOriginal)
        {
            var editType = Resource.Edited;
            if (isOriginal)
            {
                editType = Resource.Created;
            }

            if (movement.DeletedUtc != null)
            {
                editType = Resource.Deleted;
            }
            
            // The time zone comes from the current movement's DTO, not the history entry, so all
            // edit times use the same zone as the dates above.
            var timeZone = Movement.Dto.Destination?.Property?.TimeZone ?? Movement.Dto.Source?.Property?.TimeZone ?? "UTC";
            
            // Format arguments are the edit type, the editor and the converted edit time, in that
            // order.
            return string.Format(Resource.MovementEditedBy, editType, movement.EditedBy,
                movement.EditedTimeUtc.UtcToTimeZoneDateString(timeZone));
        }
        
        /// <summary>
        /// Returned classes end with a space so callers can append "row-content" directly. An
        /// undefined enum value throws.
        /// </summary>
        private string GetClass(CellType type)
        {
            return type switch
            {
                CellType.Deleted => "deleted-text ",
                CellType.Changed => "edited-text ",
                CellType.Normal => "",
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
        }

        /// <summary>
        /// Deletion wins over change. A deleted entry whose values also changed still gets only the
        /// deleted style.
        /// </summary>
        private CellType GetCellType(DateTime? deletedUtc, bool wasChanged)
        {
            if (deletedUtc != null)
            {
                return CellType.Deleted;
            }

            return wasChanged ? CellType.Changed : CellType.Normal;
        }

        /// <summary>
        /// Both lists are sorted before comparison, so ["a", "b"] equals ["b", "a"], while
        /// duplicates still count. Two missing answers are equal. A missing answer against an empty
        /// list is unequal, so that cell is marked changed.
        /// </summary>
        private bool EqualAnswers(ViewMovementEditHistoryDto movementEditHistoryEdit,
            ViewMovementEditHistoryDto previousMovementEditHistory, string question)
        {
            var a = movementEditHistoryEdit.CustomerQuestionAnswers.GetValueOrDefault(question)?.OrderBy(s => s);
            var b = previousMovementEditHistory.CustomerQuestionAnswers.GetValueOrDefault(question)?.OrderBy(s => s);
            
            if (a == null || b == null)
            {
                // Reached when at least one side is null. The reference comparison is true only
                // when both are null.
                return a == b;
            }
            
            return a.SequenceEqual(b);
        }

        /// <summary>
        /// Compares only industry id and property name. Two null properties are equal, and so is a
        /// null property against one whose IndustryId and Property.Name are both null, since every
        /// lifted value is null.
        /// </summary>
        private bool EqualProperty(MovementPropertyDto a, MovementPropertyDto b)
        {
            return a?.IndustryId == b?.IndustryId && a?.Property?.Name == b?.Property?.Name;
        }

        /// <summary>
        /// Styling category for a cell, mapped to CSS classes by GetClass.
        /// </summary>
        enum CellType
        {
            Deleted,
            Changed,
            Normal
        }

        /// <summary>
        /// Mutates the shared model first, so the parent handler already sees the new state and
        /// this component's next render shows the detail rows or hides them.
        /// </summary>
        private async Task ExpandClicked()
        {
            Movement.Expanded = !Movement.Expanded;
            await OnExpandClick.InvokeAsync(Movement);
        }

    }
}
