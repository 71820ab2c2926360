/*
 * Renders a hoverable table of team member visit history and keeps a two-way bound sort order for
 * its parent. The parent supplies the rows and the current sort order, and BuildRenderTree hands
 * the rows to a StandardTable along with fragments for the empty state, the header and each row.
 * Clicking a sortable header calls one of the SortBy methods, which flips the matching
 * ascending/descending pair through the SortOrder setter, and that setter reports the new value
 * through SortOrderChanged. Times are shown in each visit's property time zone, with blank cells
 * where a time is missing or not valid.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Teams;
using Brirobex.WebBlazor.Components.Cells;

namespace Brirobex.WebBlazor.Components.Teams
{
	public class TeamLocatorHistory : ComponentBase
	{
		/// <summary>
		/// Backing field for SortOrder; it is written only inside the setter, so every change
		/// passes through the change check there.
		/// </summary>
		private TeamLocatorSortOrder _sortOrder;

		[Parameter]
		public List<TeamMemberVisitHistoryModel> TeamMemberVisitHistories { get; set; } = new();

		[Parameter]
		public TeamLocatorSortOrder SortOrder
		{
			get { return this._sortOrder; }
			set
			{
				// Without this check a parent binding to this value would get a callback each time
				// it passes in the order it already has, for example on its own re-render.
				if (_sortOrder != value)
				{
					_sortOrder = value;
					SortOrderChanged.InvokeAsync(_sortOrder);
				}
			}
		}

		[Parameter]
		public EventCallback<TeamLocatorSortOrder> SortOrderChanged { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "table-container");
			builder.OpenComponent<StandardTable<TeamMemberVisitHistoryModel>>(2);
			builder.AddAttribute(3, "Items", TeamMemberVisitHistories);
			builder.AddAttribute(4, "Hover", true);
			builder.AddAttribute(5, "DataEmptyStateContent", (RenderFragment)BuildEmptyState);
			builder.AddAttribute(6, "HeaderContent", (RenderFragment)BuildHeader);
			// Each item gets a fragment that writes its cells through BuildRow into the row
			// builder the table provides.
			builder.AddAttribute(7, "RowTemplate", (RenderFragment<TeamMemberVisitHistoryModel>)(visit => rowBuilder => BuildRow(rowBuilder, visit)));
			builder.CloseComponent();
			builder.CloseElement();
		}

		/// <summary>
		/// Shown by the table in place of rows when Items has none: a search icon in a circle of
		/// size 104 above a no-results heading.
		/// </summary>
		private void BuildEmptyState(RenderTreeBuilder builder)
		{
			builder.OpenComponent<TableEmptyState>(0);
			builder.AddAttribute(1, "Heading", Resource.NoResultsFound);
			builder.AddAttribute(2, "Icon", (RenderFragment)(iconBuilder =>
			{
				iconBuilder.OpenComponent<IconCircle>(0);
				iconBuilder.AddAttribute(1, "Icon", "icon-search-sm");
				iconBuilder.AddAttribute(2, "Size", 104);
				iconBuilder.CloseComponent();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// Writes ten labelled headers and one empty one, matching the ten filled cells and one
		/// empty cell that BuildRow writes per row; adding a column means changing both methods.
		/// </summary>
		private void BuildHeader(RenderTreeBuilder builder)
		{
			const string noWrap = "white-space: nowrap";

			// Each header call opens its own region, so the sequence number passed here only has
			// to be unique among the calls in this method.
			AddSortableHeader(builder, 0, null, t => t.Name, SortByMemberName, null, Resource.Name);
			AddSortableHeader(builder, 1, null, t => t.PropertyLocatedAt, SortByProperty, null, Resource.Property);
			// Arrival sorts by ArrivalTimeUtc and Check-in by CheckInTimeUtc; both toggle the same
			// CheckInTime sort order. Departure sorts by EndTimeUtc and toggles the CheckOutTime sort
			// order. Each starts descending.
			AddSortableHeader(builder, 2, noWrap, t => t.ArrivalTimeUtc, SortByCheckInTime, SortDirection.Descending, Resource.Arrival);
			AddSortableHeader(builder, 3, noWrap, t => t.CheckInTimeUtc, SortByCheckInTime, SortDirection.Descending, Resource.CheckIn);
			AddSortableHeader(builder, 4, noWrap, t => t.EndTimeUtc, SortByCheckOutTime, SortDirection.Descending, Resource.Departure);
			// Duration sorts by the minute count computed by SortByEtdOrCheckOutTime rather than
			// by a stored field.
			AddSortableHeader(builder, 5, null, t => SortByEtdOrCheckOutTime(t), SortByDuration, null, Resource.Duration);
			AddSortableHeader(builder, 6, noWrap, t => t.TimeOverdue, SortByTimeOverdue, null, Resource.TimeOverdue);
			// Job and Comments have no sort label and cannot be sorted.
			AddHeader(builder, 7, Resource.Job);
			AddHeader(builder, 8, Resource.Comments);
			AddSortableHeader(builder, 9, noWrap, t => t.TeamName, SortByTeamName, null, Resource.TeamName);

			// Empty header over the blank last cell of each row.
			builder.OpenComponent<MudTh>(10);
			builder.CloseComponent();
		}

		/// <summary>
		/// The region lets this reuse inner sequence numbers 0 and 1 however many times it is
		/// called.
		/// </summary>
		private void AddHeader(RenderTreeBuilder builder, int sequence, string title)
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<MudTh>(0);
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, title)));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		/// <summary>
		/// The label sorts by sortBy, while onSort only changes SortOrder; the direction the label
		/// passes to SortDirectionChanged is not used, so the sort order's own toggle decides what
		/// the parent sees.
		/// </summary>
		private void AddSortableHeader(RenderTreeBuilder builder, int sequence, string? style,
			Func<TeamMemberVisitHistoryModel, object> sortBy, Action onSort, SortDirection? initialDirection, string title)
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<MudTh>(0);
			// With no style the attribute is not written at all, leaving the column's default
			// wrapping.
			if (style != null)
				builder.AddAttribute(1, "Style", style);
			builder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder =>
			{
				labelBuilder.OpenComponent<MudTableSortLabel<TeamMemberVisitHistoryModel>>(0);
				labelBuilder.AddAttribute(1, "SortBy", sortBy);
				// Creating the callback with this as receiver makes this component re-render after
				// onSort runs.
				labelBuilder.AddAttribute(2, "SortDirectionChanged", EventCallback.Factory.Create<SortDirection>(this, onSort));
				if (initialDirection.HasValue)
					labelBuilder.AddAttribute(3, "InitialDirection", initialDirection.Value);
				labelBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, title)));
				labelBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		/// <summary>
		/// Writes one row's cells in the same column order as BuildHeader; the sequence numbers are
		/// fixed literals, which keeps each cell's position stable across renders.
		/// </summary>
		private void BuildRow(RenderTreeBuilder builder, TeamMemberVisitHistoryModel visit)
		{
			builder.OpenComponent<TableCell>(0);
			builder.AddAttribute(1, "Class", "user-profile");
			builder.AddAttribute(2, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, visit.Name)));
			builder.CloseComponent();

			builder.OpenComponent<TableCell>(3);
			builder.AddAttribute(4, "Title", visit.PropertyLocatedAt);
			builder.AddAttribute(5, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, visit.PropertyLocatedAt)));
			builder.CloseComponent();

			// Each date-time cell shows a time line over a date line, or blank lines when the
			// helper returns null.
			AddDateTimeCell(builder, 6, ArrivalTime(visit), ArrivalDate(visit));
			AddDateTimeCell(builder, 7, CheckInTime(visit), CheckInDate(visit));
			AddDateTimeCell(builder, 8, DepartureTime(visit), DepartureDate(visit));

			builder.OpenComponent<TableCell>(9);
			builder.AddAttribute(10, "ChildContent", (RenderFragment)(cellBuilder =>
			{
				// The duration and overdue columns both use VisitDurationCell; they differ only in
				// whether the visit is passed as DurationDto or as OverdueDto.
				cellBuilder.OpenComponent<VisitDurationCell>(0);
				cellBuilder.AddAttribute(1, "DurationDto", (TeamMemberVisitDto)visit);
				cellBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			builder.OpenComponent<TableCell>(11);
			builder.AddAttribute(12, "ChildContent", (RenderFragment)(cellBuilder =>
			{
				cellBuilder.OpenComponent<VisitDurationCell>(0);
				cellBuilder.AddAttribute(1, "OverdueDto", (TeamMemberVisitHistoryDto)visit);
				cellBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			builder.OpenComponent<TableCell>(13);
			builder.AddAttribute(14, "Class", "d-flex flex-column");
			builder.AddAttribute(15, "ChildContent", (RenderFragment)(cellBuilder =>
			{
				cellBuilder.OpenComponent<BrirobexText>(0);
				// The width rule follows OtherJobComment, not the job name, so only a job with a
				// comment gets the fixed width.
				cellBuilder.AddAttribute(1, "Style", WideCellStyle(visit.OtherJobComment));
				cellBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, GetJobText(visit))));
				cellBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			builder.OpenComponent<TableCell>(16);
			builder.AddAttribute(17, "ChildContent", (RenderFragment)(cellBuilder =>
			{
				cellBuilder.OpenComponent<BrirobexText>(0);
				cellBuilder.AddAttribute(1, "Style", WideCellStyle(visit.VisitComment));
				cellBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, visit.VisitComment)));
				cellBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			builder.OpenComponent<TableCell>(18);
			builder.AddAttribute(19, "Title", visit.TeamName);
			builder.AddAttribute(20, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, visit.TeamName)));
			builder.CloseComponent();

			// Blank cell under the empty last header.
			builder.OpenComponent<TableCell>(21);
			builder.CloseComponent();
		}

		/// <summary>
		/// A region gives the inner sequence numbers their own space, so this can be called three
		/// times per row with 0 to 5 used inside each call.
		/// </summary>
		private void AddDateTimeCell(RenderTreeBuilder builder, int sequence, string? time, string? date)
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<TableCell>(0);
			builder.AddAttribute(1, "Title", time);
			builder.AddAttribute(2, "Class", "d-flex flex-column");
			builder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder =>
			{
				cellBuilder.OpenComponent<BrirobexText>(0);
				cellBuilder.AddAttribute(1, "Size", FontSize.Small);
				cellBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, time)));
				cellBuilder.CloseComponent();

				cellBuilder.OpenComponent<BrirobexText>(3);
				cellBuilder.AddAttribute(4, "Size", FontSize.Small);
				cellBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, date)));
				cellBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		/// <summary>
		/// For example, JobName "Repair" with OtherJobComment "roof" gives "Repair: roof"; a blank
		/// or whitespace comment gives "Repair" alone.
		/// </summary>
		private string GetJobText(TeamMemberVisitHistoryModel dto)
		{
			// Only show comment if it's specified, otherwise just show JobName itself
			return string.IsNullOrWhiteSpace(dto.OtherJobComment) ?
				dto.JobName : $"{dto.JobName}: {dto.OtherJobComment}";
		}

		/// <summary>
		/// Empty or whitespace text gets no style, so the cell sizes to its content; any other text
		/// gets a fixed 150px inline size, which keeps the text to that width instead of stretching
		/// the column.
		/// </summary>
		private string WideCellStyle(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return "";
			return "inline-size: 150px;";
		}

		#region Sorting
		/// <summary>
		/// Each toggle in this region switches to ascending unless the current order is already
		/// that pair's ascending value, so coming from another column's order the first click gives
		/// ascending.
		/// </summary>
		void SortByMemberName() {
			SortOrder = SortOrder == TeamLocatorSortOrder.NameAscending ? TeamLocatorSortOrder.NameDescending : TeamLocatorSortOrder.NameAscending;
		}

		void SortByTeamName()
		{
			SortOrder = SortOrder == TeamLocatorSortOrder.TeamNameAscending ? TeamLocatorSortOrder.TeamNameDescending : TeamLocatorSortOrder.TeamNameAscending;
		}		

		void SortByProperty()
		{
			SortOrder = SortOrder == TeamLocatorSortOrder.PropertyAscending ? TeamLocatorSortOrder.PropertyDescending : TeamLocatorSortOrder.PropertyAscending;
		}

		void SortByCheckInTime()
		{
			SortOrder = SortOrder == TeamLocatorSortOrder.CheckInTimeAscending ? TeamLocatorSortOrder.CheckInTimeDescending : TeamLocatorSortOrder.CheckInTimeAscending;
		}

		void SortByCheckOutTime()
		{
			SortOrder = SortOrder == TeamLocatorSortOrder.CheckOutTimeAscending ? TeamLocatorSortOrder.CheckOutTimeDescending : TeamLocatorSortOrder.CheckOutTimeAscending;
		}

		/// <summary>
		/// Example: check-in 09:00, no EndTimeUtc and EtdTimeUtc 11:30 gives 150; with EndTimeUtc
		/// 10:15 it gives 75 whatever the ETD. With neither, the current UTC time is used, so the
		/// value grows while the visit stays open. The cast drops the fraction, so 90.5 minutes
		/// becomes 90.
		/// </summary>
		uint SortByEtdOrCheckOutTime(TeamMemberVisitHistoryModel visit)
		{
			// If we have a checked out time (or possibly an EndTime), then that's the 'returned' time
			// if we don't have a checked out time, fall back on the ETD, or 'now'

			DateTime checkout = DateTime.UtcNow;
			if (visit.EndTimeUtc == null && visit.EtdTimeUtc != null)
				checkout = visit.EtdTimeUtc.Value;
			else if (visit.EndTimeUtc != null)
				checkout = visit.EndTimeUtc.Value;

			return (uint)(checkout - visit.CheckInTimeUtc).TotalMinutes;
		}

		void SortByDuration()
		{
			SortOrder = SortOrder == TeamLocatorSortOrder.DurationAscending ? TeamLocatorSortOrder.DurationDescending : TeamLocatorSortOrder.DurationAscending;
		}

		void SortByTimeOverdue()
		{
			SortOrder = SortOrder == TeamLocatorSortOrder.OverdueAscending ? TeamLocatorSortOrder.OverdueDescending : TeamLocatorSortOrder.OverdueAscending;
		}
		#endregion

		/// <summary>
		/// Check-in and arrival times are not nullable and are tested with IsValidUtc instead; when
		/// that test fails the cell shows nothing rather than a formatted time.
		/// </summary>
		private string? CheckInTime(TeamMemberVisitHistoryModel historyModel)
		{
			if (!historyModel.CheckInTimeUtc.IsValidUtc())
				return null;

			return FormatTime(historyModel.CheckInTimeUtc, historyModel.PropertyTimezone);
		}

		private string? CheckInDate(TeamMemberVisitHistoryModel historyModel)
		{
			if (!historyModel.CheckInTimeUtc.IsValidUtc())
				return null;

			return FormatDate(historyModel.CheckInTimeUtc, historyModel.PropertyTimezone);
		}

		private string? ArrivalTime(TeamMemberVisitHistoryModel historyModel)
		{
			if (!historyModel.ArrivalTimeUtc.IsValidUtc())
				return null;

			return FormatTime(historyModel.ArrivalTimeUtc, historyModel.PropertyTimezone);
		}

		private string? ArrivalDate(TeamMemberVisitHistoryModel historyModel)
		{
			if (!historyModel.ArrivalTimeUtc.IsValidUtc())
				return null;

			return FormatDate(historyModel.ArrivalTimeUtc, historyModel.PropertyTimezone);
		}

		/// <summary>
		/// EndTimeUtc is nullable, so a visit with no departure yet gets blank departure lines.
		/// </summary>
		private string? DepartureTime(TeamMemberVisitHistoryModel historyModel)
		{
			if (historyModel.EndTimeUtc == null)
				return null;

			return FormatTime(historyModel.EndTimeUtc.Value, historyModel.PropertyTimezone);
		}

		private string? DepartureDate(TeamMemberVisitHistoryModel historyModel)
		{
			if (historyModel.EndTimeUtc == null)
				return null;

			return FormatDate(historyModel.EndTimeUtc.Value, historyModel.PropertyTimezone);
		}

		/// <summary>
		/// Both formatters convert the UTC value into the property's time zone before formatting,
		/// so rows from different properties each show their own local times.
		/// </summary>
		private string FormatDate(DateTime dt, string timezone)
		{
			return dt.UtcToTimeZoneDateString(timezone);
		}

		private string FormatTime(DateTime dt, string timezone)
		{
			return dt.UtcToTimeZoneTimeString(timezone);
		}
	}
}
