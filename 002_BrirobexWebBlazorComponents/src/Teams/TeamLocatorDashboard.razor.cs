/*
 * Renders a sortable table of team members. Each row shows an avatar with name and phone link, a
 * status chip, the current visit's property, last-seen time, arrival, check-in and ETD times,
 * duration, job, comments and team names. CreateStandardTable_0 receives the TeamMemberLocations
 * list along with four fragments: an empty state, a header, a per-row template and a per-row child
 * template. The row template calls the private formatting helpers, which turn UTC timestamps into
 * strings in each visited property's own time zone. Clicking either expand button flips the row
 * model's Expanded flag, and the next render lists that member's History visits beneath the row.
 * The header, the row and every child row each produce thirteen cells, which keeps the columns
 * aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Teams;

/// <summary>
/// The component keeps no per-row state of its own. Whether a row is expanded is stored on each
/// TeamMemberLocationModel. That state therefore lasts across renders only while the parent keeps
/// passing the same model instances in TeamMemberLocations.
/// </summary>
public class TeamLocatorDashboard : ComponentBase
{

    /// <summary>
    /// The whole markup is rebuilt on every render. The integer passed to each builder call is a
    /// sequence number that Blazor's diff uses to match frames between renders. When editing, keep
    /// the numbers unique and ascending in source order, or the renderer will pair the wrong
    /// elements and lose their state.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "table-container");
        // This valueless attribute is the marker that this component's isolated style rules select
        // on. Elements that lack it, such as markup rendered inside child components, are not
        // matched by those rules.
        __builder.AddAttribute(2, "b-x84j5xkuut");
        // The arguments come in sequence-number and value pairs, in this order: the
        // TeamMemberLocations list, the flag true, the empty-state fragment, the header fragment,
        // the row template and the child-row template. Each template is a function from a
        // TeamMemberLocationModel to a fragment, so it runs once for each item in the list.
        __Blazor.Brirobex.WebBlazor.Components.Teams.TeamLocatorDashboard.TypeInference.CreateStandardTable_0(__builder, 3, 4, TeamMemberLocations, 5, true, 6, (RenderFragment)((__builder2) =>
        {
            // The empty-state content is a TableEmptyState with the localized no-results heading.
            // Its Icon slot holds an IconCircle that shows the search icon.
            __builder2.OpenComponent<Brirobex.WebBlazor.Components.Tables.TableEmptyState>(7);
            __builder2.AddComponentParameter(8, "Heading", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(global::Brirobex.WebBlazor.Components.Resources.Resource.NoResultsFound));
            __builder2.AddAttribute(9, "Icon", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.IconCircle>(10);
                __builder3.AddComponentParameter(11, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>("icon-search-sm"));
                // The size 104 is passed to IconCircle unchanged. That component decides how it is
                // applied.
                __builder3.AddComponentParameter(12, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Int32>(104));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ), 13, (RenderFragment)((__builder2) =>
        {
            // Header row. Each sortable column wraps its localized label in a MudTableSortLabel
            // whose SortBy function returns that column's key as an object. The table orders rows
            // by comparing those keys, not the rendered cell text.
            __builder2.OpenComponent<global::MudBlazor.MudTh>(14);
            __builder2.AddAttribute(15, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(16);
                __builder3.AddComponentParameter(17, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.Name));
                // Name is the only column that sets InitialDirection, so the table starts out
                // sorted by member name in ascending order.
                __builder3.AddComponentParameter(18, "InitialDirection", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.SortDirection>(global::MudBlazor.SortDirection.Ascending));
                __builder3.AddAttribute(19, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(20, global::Brirobex.WebBlazor.Components.Resources.Resource.NameHeader);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(21, "\r\n            ");
            // This unlabeled, unsortable header sits above the status-chip column that the row
            // template renders second.
            __builder2.OpenComponent<global::MudBlazor.MudTh>(22);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(23, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(24);
            __builder2.AddAttribute(25, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(26);
                // Every visit-based sort key reads through CurrentVisit?. so a member with no
                // current visit yields a null key instead of throwing. Those members still take
                // part in sorting.
                __builder3.AddComponentParameter(27, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.PropertyLocatedAt));
                __builder3.AddAttribute(28, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(29, global::Brirobex.WebBlazor.Components.Resources.Resource.Property);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(30, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(31);
            // The Style passes through MudTh and keeps the header label on a single line as the
            // table narrows.
            __builder2.AddComponentParameter(32, "Style", "white-space: nowrap");
            __builder2.AddAttribute(33, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(34);
                __builder3.AddComponentParameter(35, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.LastSeenUtc));
                __builder3.AddAttribute(36, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(37, global::Brirobex.WebBlazor.Components.Resources.Resource.LastSeen);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(38, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(39);
            __builder2.AddComponentParameter(40, "Style", "white-space: nowrap");
            __builder2.AddAttribute(41, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(42);
                // The Arrival header sorts by ArrivalTimeUtc, matching the arrival times shown in
                // the column.
                __builder3.AddComponentParameter(43, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.ArrivalTimeUtc));
                __builder3.AddAttribute(44, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(45, global::Brirobex.WebBlazor.Components.Resources.Resource.Arrival);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(46, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(47);
            __builder2.AddComponentParameter(48, "Style", "white-space: nowrap");
            __builder2.AddAttribute(49, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(50);
                // The Check In and Departure headers both sort on the same CheckInTimeUtc key.
                __builder3.AddComponentParameter(51, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.CheckInTimeUtc));
                __builder3.AddAttribute(52, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(53, global::Brirobex.WebBlazor.Components.Resources.Resource.CheckIn);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(54, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(55);
            __builder2.AddAttribute(56, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(57);
                // ETD sorts by the raw nullable UTC value. Ordering therefore follows real
                // instants, even though each row displays its ETD in its own property's time zone.
                __builder3.AddComponentParameter(58, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.EtdTimeUtc));
                __builder3.AddAttribute(59, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(60, global::Brirobex.WebBlazor.Components.Resources.Resource.ETD);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(61, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(62);
            __builder2.AddComponentParameter(63, "Style", "white-space: nowrap");
            __builder2.AddAttribute(64, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(65);
                // The Departure column is therefore ordered by check-in time, while the history
                // rows fill the same column from EndTimeUtc.
                __builder3.AddComponentParameter(66, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.CheckInTimeUtc));
                __builder3.AddAttribute(67, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(68, global::Brirobex.WebBlazor.Components.Resources.Resource.Departure);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(69, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(70);
            __builder2.AddAttribute(71, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(72);
                // Duration sorts by whatever DurationOnSiteTotalMinutes returns for the visit, not
                // by the text VisitDurationCell draws. A null current visit gives a null key.
                __builder3.AddComponentParameter(73, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.DurationOnSiteTotalMinutes()));
                __builder3.AddAttribute(74, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(75, global::Brirobex.WebBlazor.Components.Resources.Resource.Duration);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(76, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(77);
            __builder2.AddAttribute(78, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(79);
                // Job sorts on JobName alone. The OtherJobComment that GetJobText appends to the
                // displayed text plays no part in the order.
                __builder3.AddComponentParameter(80, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.JobName));
                __builder3.AddAttribute(81, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(82, global::Brirobex.WebBlazor.Components.Resources.Resource.Job);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(83, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(84);
            __builder2.AddAttribute(85, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(86);
                // Comments sort by the full VisitComment string of the current visit.
                __builder3.AddComponentParameter(87, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.CurrentVisit?.VisitComment));
                __builder3.AddAttribute(88, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(89, global::Brirobex.WebBlazor.Components.Resources.Resource.Comments);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(90, "\r\n            ");
            __builder2.OpenComponent<global::MudBlazor.MudTh>(91);
            __builder2.AddComponentParameter(92, "Style", "white-space: nowrap");
            __builder2.AddAttribute(93, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTableSortLabel<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel>>(94);
                // A member can belong to several teams, but only the first name in TeamNames is
                // the sort key, and an empty list gives null. For example, ["Alpha", "Beta"]
                // displays as "Alpha, Beta" and sorts under "Alpha".
                __builder3.AddComponentParameter(95, "SortBy", (global::System.Func<Brirobex.WebBlazor.Components.Models.Teams.TeamMemberLocationModel, System.Object>)((t) => t.TeamNames.FirstOrDefault()));
                __builder3.AddAttribute(96, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(97, global::Brirobex.WebBlazor.Components.Resources.Resource.TeamName);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(98, "\r\n            ");
            // This last, empty header sits above the expand-button column and brings the header to
            // thirteen cells, one for each cell a data row emits.
            __builder2.OpenComponent<global::MudBlazor.MudTh>(99);
            __builder2.CloseComponent();
        }
        ), 100, (context) => (__builder2) =>
        {
            // Row template. context is the TeamMemberLocationModel for this row. The first cell
            // combines the avatar, the name, the phone link and the expand button used in the
            // narrow layout.
            __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(101);
            __builder2.AddComponentParameter(102, "Class", "user-profile");
            __builder2.AddAttribute(103, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(104, "div");
                __builder3.AddAttribute(105, "class", "user-avatar");
                __builder3.AddAttribute(106, "style", "justify-content: center");
                __builder3.AddAttribute(107, "b-x84j5xkuut");
                __builder3.OpenComponent<Brirobex.WebBlazor.Components.Profile.UserAvatar>(108);
                __builder3.AddComponentParameter(109, "Name", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(context.Name));
                // When the member has no ProfileImage, the null-conditional read passes a null
                // ImageUri to UserAvatar instead of throwing. Name is always supplied alongside
                // it.
                __builder3.AddComponentParameter(110, "ImageUri", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(context.ProfileImage?.Uri));
                __builder3.CloseComponent();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(111, "\r\n                ");
                __builder3.OpenElement(112, "div");
                __builder3.AddAttribute(113, "class", "d-flex flex-column");
                __builder3.AddAttribute(114, "style", "align-items: stretch; justify-content: center; word-break: break-all;");
                __builder3.AddAttribute(115, "b-x84j5xkuut");
                // The name and the phone number each sit in their own transparent MudTr. The
                // flex-column wrapper stacks them, and word-break lets long values wrap inside the
                // cell.
                __builder3.OpenComponent<global::MudBlazor.MudTr>(116);
                __builder3.AddComponentParameter(117, "style", "background: transparent");
                __builder3.AddAttribute(118, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::Brirobex.WebBlazor.Components.Text.BrirobexText>(119);
                    __builder4.AddComponentParameter(120, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder4.AddAttribute(121, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddContent(122, context.Name);
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(123, "\r\n                    ");
                __builder3.OpenComponent<global::MudBlazor.MudTr>(124);
                __builder3.AddComponentParameter(125, "style", "background: transparent");
                __builder3.AddAttribute(126, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::Brirobex.WebBlazor.Components.Text.BrirobexText>(127);
                    __builder4.AddComponentParameter(128, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontWeight>(global::Brirobex.WebShared.Enums.FontWeight.Medium));
                    __builder4.AddAttribute(129, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.OpenElement(130, "a");
                        // The phone number is appended to the tel: scheme so a click opens a
                        // dialer. A null PhoneNumber concatenates as an empty string, which gives
                        // the bare value "tel:".
                        __builder5.AddAttribute(131, "href", "tel:" + context.PhoneNumber);
                        __builder5.AddAttribute(132, "class", "link");
                        __builder5.AddAttribute(133, "b-x84j5xkuut");
                        __builder5.AddContent(134, context.PhoneNumber);
                        __builder5.CloseElement();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
                __builder3.CloseElement();
                // The expand button appears only when the member has past visits. Any() is called
                // directly, so History must never be null for any row.
                if (context.History.Any())
                {
                    __builder3.OpenComponent<global::MudBlazor.MudTr>(135);
                    __builder3.AddComponentParameter(136, "Class", "dashboard-expand-mobile");
                    __builder3.AddAttribute(137, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.OpenComponent<global::MudBlazor.MudIconButton>(138);
                        __builder4.AddComponentParameter(139, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>("icon-chevron-down"));
                        // The callback is bound with this as its receiver, and the lambda captures
                        // this row's context. A click therefore toggles exactly the model whose
                        // button was pressed.
                        __builder4.AddComponentParameter(140, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                        () => ExpandClicked(context))));
                        // The up-icon class is added only while the row is expanded, so the same
                        // chevron icon marks both states.
                        __builder4.AddComponentParameter(141, "class", (context.Expanded ? "up-icon" : ""));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(142, "\r\n            ");
            // The status cell shows at most one chip. HasArrived requires that no check-in is set
            // and HasCheckedIn requires that one is, so the two conditions exclude each other.
            __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(143);
            __builder2.AddAttribute(144, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(145, "div");
                __builder3.AddAttribute(146, "b-x84j5xkuut");
                if (HasArrived(context))
                {
                    __builder3.OpenComponent<global::MudBlazor.MudChip<string>>(147);
                    __builder3.AddComponentParameter(148, "Text", "Arrived");
                    __builder3.AddComponentParameter(149, "Class", "arrival-chip arrived");
                    __builder3.CloseComponent();
                }
                if (HasCheckedIn(context))
                {
                    __builder3.OpenComponent<global::MudBlazor.MudChip<string>>(150);
                    __builder3.AddComponentParameter(151, "Text", "Checked In");
                    __builder3.AddComponentParameter(152, "Class", "arrival-chip checked-in");
                    __builder3.CloseComponent();
                }
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            // Both branches emit nine cells, from Property through Comments. This keeps Team Name
            // and the expand cell under their own headers whether or not a current visit exists.
            if(context.CurrentVisit != null)
            {
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(153);
                // The Title repeats the displayed property name. Inside this branch CurrentVisit
                // is known to be non-null, so it is dereferenced directly.
                __builder2.AddComponentParameter(154, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(context.CurrentVisit.PropertyLocatedAt));
                __builder2.AddAttribute(155, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(156);
                    __builder3.AddComponentParameter(157, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(158, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(159, context.CurrentVisit.PropertyLocatedAt);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(160, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(161);
                // LastSeen reads the model's own LastSeenUtc, not the visit's. It returns an empty
                // string when that time is not set, which leaves both the title and the text
                // blank.
                __builder2.AddComponentParameter(162, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(LastSeen(context.LastSeenUtc)));
                __builder2.AddComponentParameter(163, "Style", "z-index: 0");
                __builder2.AddAttribute(164, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(165);
                    __builder3.AddComponentParameter(166, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(167, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(168, LastSeen(context.LastSeenUtc));
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(169, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(170);
                // Arrival shows a time line above a date line, both converted into the property's
                // time zone. When the arrival is not set, both helpers return null and the cell
                // renders blank.
                __builder2.AddComponentParameter(171, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(ArrivalTime(context.CurrentVisit)));
                __builder2.AddComponentParameter(172, "Class", "d-flex flex-column");
                __builder2.AddAttribute(173, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(174);
                    __builder3.AddComponentParameter(175, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(176, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(177, ArrivalTime(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(178, "\r\n                    ");
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(179);
                    __builder3.AddComponentParameter(180, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(181, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(182, ArrivalDate(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(183, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(184);
                // Check-in follows the same time-over-date layout and null rules as Arrival, using
                // CheckInTimeUtc.
                __builder2.AddComponentParameter(185, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(CheckInTime(context.CurrentVisit)));
                __builder2.AddComponentParameter(186, "Class", "d-flex flex-column");
                __builder2.AddAttribute(187, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(188);
                    __builder3.AddComponentParameter(189, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(190, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(191, CheckInTime(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(192, "\r\n                    ");
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(193);
                    __builder3.AddComponentParameter(194, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(195, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(196, CheckInDate(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(197, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(198);
                // The ETD title and text come from the nullable EtdTimeUtc. A visit without an ETD
                // therefore shows an empty cell.
                __builder2.AddComponentParameter(199, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(EtdTime(context.CurrentVisit)));
                // The UTC ETD is compared with the current UTC time. With no ETD the lifted
                // comparison is false, and the class is left empty.
                __builder2.AddComponentParameter(200, "Class", "d-flex flex-column " + (context.CurrentVisit?.EtdTimeUtc < DateTime.UtcNow ? "time-overdue" : ""));
                __builder2.AddAttribute(201, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(202);
                    __builder3.AddComponentParameter(203, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(204, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(205, EtdTime(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(206, "\r\n                    ");
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(207);
                    __builder3.AddComponentParameter(208, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(209, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(210, EtdDate(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(211, "\r\n                ");
                // The current row leaves Departure blank. Departure times appear only in history
                // rows, where DepartureTime reads EndTimeUtc.
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(212);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(213, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(214);
                __builder2.AddAttribute(215, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    // VisitDurationCell receives the whole current visit DTO and works out the
                    // duration display from it.
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Cells.VisitDurationCell>(216);
                    __builder3.AddComponentParameter(217, "DurationDto", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Portable.Dtos.Teams.TeamMemberVisitDto>(context.CurrentVisit));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(218, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(219);
                __builder2.AddAttribute(220, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(221);
                    __builder3.AddComponentParameter(222, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    // WideCellStyle widens the cell to 150px only when an extra job comment
                    // exists, so rows with a bare job name stay narrow.
                    __builder3.AddComponentParameter(223, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(WideCellStyle(context.CurrentVisit.OtherJobComment)));
                    __builder3.AddAttribute(224, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        // GetJobText shows JobName, adding ": " and the comment when
                        // OtherJobComment is not blank. For example, "Repair" with "roof leak"
                        // displays as "Repair: roof leak".
                        __builder4.AddContent(225, GetJobText(context.CurrentVisit));
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(226, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(227);
                __builder2.AddAttribute(228, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(229);
                    __builder3.AddComponentParameter(230, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    // The Comments cell widens under the same rule, keyed on VisitComment instead
                    // of OtherJobComment.
                    __builder3.AddComponentParameter(231, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(WideCellStyle(context.CurrentVisit.VisitComment)));
                    __builder3.AddAttribute(232, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(233, context.CurrentVisit.VisitComment);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            else
            {
                // With no current visit, the Property cell and the seven cells after Last Seen
                // stay empty. Last Seen is still filled in from the model, so a member's last
                // known time shows even between visits.
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(234);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(235, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(236);
                __builder2.AddComponentParameter(237, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(LastSeen(context.LastSeenUtc)));
                __builder2.AddComponentParameter(238, "Style", "z-index: 0");
                __builder2.AddAttribute(239, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(240);
                    __builder3.AddComponentParameter(241, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                    __builder3.AddAttribute(242, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(243, LastSeen(context.LastSeenUtc));
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(244, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(245);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(246, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(247);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(248, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(249);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(250, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(251);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(252, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(253);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(254, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(255);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(256, "\r\n                ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(257);
                __builder2.CloseComponent();
            }
            __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(258);
            // Team names are joined with ", " for both the title and the text. An empty TeamNames
            // list produces an empty string, not an error.
            __builder2.AddComponentParameter(259, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(String.Join(", ", context.TeamNames)));
            __builder2.AddAttribute(260, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(261);
                __builder3.AddComponentParameter(262, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                __builder3.AddAttribute(263, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(264, String.Join(", ", context.TeamNames));
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(265, "\r\n            ");
            __builder2.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(266);
            // The last cell holds the expand button for the wider layout. It calls the same
            // ExpandClicked as the one in the profile cell, so both buttons open and close the
            // same child rows.
            __builder2.AddComponentParameter(267, "Class", "dashboard-expand-desktop");
            __builder2.AddAttribute(268, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                // This uses the same History.Any() guard as the button in the profile cell, so the
                // two buttons always appear together or not at all.
                if (context.History.Any())
                {
                    __builder3.OpenComponent<global::MudBlazor.MudIconButton>(269);
                    __builder3.AddComponentParameter(270, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>("icon-chevron-down"));
                    __builder3.AddComponentParameter(271, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                    () => ExpandClicked(context))));
                    __builder3.AddComponentParameter(272, "class", (context.Expanded ? "up-icon" : ""));
                    __builder3.CloseComponent();
                }
            }
            ));
            __builder2.CloseComponent();
        }
        , 273, (context) => (__builder2) =>
        {
            // Child-row template. It emits nothing unless the row is expanded and has history. A
            // row with an empty History never expands visibly, even if its flag is set.
            if (context.Expanded && context.History.Any())
            {
                // Each past visit becomes its own MudTr. The loop reuses the same sequence numbers
                // on every pass, which Blazor accepts inside loops. Between renders, these rows
                // are matched by position.
                foreach (TeamMemberVisitDto history in context.History)
                {
                    __builder2.OpenComponent<MudBlazor.MudTr>(274);
                    __builder2.AddAttribute(275, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        // The first two empty cells sit under the Name and status columns, so the
                        // visit data starts in the Property column.
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(276);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(277, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(278);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(279, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(280);
                        __builder3.AddComponentParameter(281, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(history.PropertyLocatedAt));
                        __builder3.AddAttribute(282, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(283);
                            __builder4.AddComponentParameter(284, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(FontSize.ExtraSmall));
                            __builder4.AddAttribute(285, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(286, history.PropertyLocatedAt);
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        // This empty cell sits under Last Seen, since a past visit has no
                        // last-seen value of its own.
                        __builder3.AddMarkupContent(287, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(288);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(289, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(290);
                        // Past arrivals use the same ArrivalTime and ArrivalDate helpers as the
                        // current row, so they are shown in that visit's property time zone.
                        __builder3.AddComponentParameter(291, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(ArrivalTime(history)));
                        __builder3.AddComponentParameter(292, "Class", "d-flex flex-column");
                        __builder3.AddAttribute(293, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(294);
                            __builder4.AddComponentParameter(295, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(FontSize.ExtraSmall));
                            __builder4.AddAttribute(296, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(297, ArrivalTime(history));
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(298, "\r\n                            ");
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(299);
                            __builder4.AddComponentParameter(300, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(FontSize.ExtraSmall));
                            __builder4.AddAttribute(301, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(302, ArrivalDate(history));
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(303, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(304);
                        __builder3.AddComponentParameter(305, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(CheckInTime(history)));
                        __builder3.AddComponentParameter(306, "Class", "d-flex flex-column");
                        __builder3.AddAttribute(307, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(308);
                            __builder4.AddComponentParameter(309, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                            __builder4.AddAttribute(310, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(311, CheckInTime(history));
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(312, "\r\n                        ");
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(313);
                            __builder4.AddComponentParameter(314, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                            __builder4.AddAttribute(315, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(316, CheckInDate(history));
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(317, "\r\n                        ");
                        // This empty cell sits under ETD, because no ETD is shown for past visits.
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(318);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(319, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(320);
                        // Departure is filled only here, from EndTimeUtc. When that nullable value
                        // is missing, both lines render blank.
                        __builder3.AddComponentParameter(321, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(DepartureTime(history)));
                        __builder3.AddComponentParameter(322, "Class", "d-flex flex-column");
                        __builder3.AddAttribute(323, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(324);
                            __builder4.AddComponentParameter(325, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                            __builder4.AddAttribute(326, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(327, DepartureTime(history));
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(328, "\r\n                        ");
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(329);
                            __builder4.AddComponentParameter(330, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                            __builder4.AddAttribute(331, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(332, DepartureDate(history));
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(333, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(334);
                        __builder3.AddAttribute(335, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Cells.VisitDurationCell>(336);
                            // Each past visit gets its own VisitDurationCell, built from that
                            // history DTO.
                            __builder4.AddComponentParameter(337, "DurationDto", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Portable.Dtos.Teams.TeamMemberVisitDto>(history));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(338, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(339);
                        __builder3.AddComponentParameter(340, "Class", "d-flex flex-column");
                        __builder3.AddAttribute(341, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(342);
                            __builder4.AddComponentParameter(343, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(FontSize.ExtraSmall));
                            // Job and comment cells in history rows apply the same WideCellStyle
                            // and GetJobText rules as the current row.
                            __builder4.AddComponentParameter(344, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(WideCellStyle(history.OtherJobComment)));
                            __builder4.AddAttribute(345, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(346, GetJobText(history));
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(347, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(348);
                        __builder3.AddAttribute(349, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(350);
                            __builder4.AddComponentParameter(351, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.ExtraSmall));
                            __builder4.AddComponentParameter(352, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(WideCellStyle(history.VisitComment)));
                            __builder4.AddAttribute(353, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(354, history.VisitComment);
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(355, "\r\n                        ");
                        // The two trailing empty cells sit under Team Name and the expand column,
                        // bringing each history row to thirteen cells.
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(356);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(357, "\r\n                        ");
                        __builder3.OpenComponent<Brirobex.WebBlazor.Components.Shared.TableCell>(358);
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                }
            }
        }
        );
        // This closes the table-container div opened at the top of the method. Every Open call
        // needs a matching Close, or the render tree is malformed.
        __builder.CloseElement();
    }

    [Parameter]
    public EventCallback OnClearSearchResult { get; set; }

    /// <summary>
    /// Returns the job name alone when OtherJobComment is null, empty or whitespace. Otherwise it
    /// joins the two with ": ". A null JobName with a comment still yields ": comment".
    /// </summary>
    private string GetJobText(TeamMemberVisitDto dto)
    {
        if (string.IsNullOrWhiteSpace(dto.OtherJobComment))
        {
            return dto.JobName;
        }
        return dto.JobName + ": " + dto.OtherJobComment;
    }

    /// <summary>
    /// Returns an empty string, not null, when the time is not set. The .Value read that follows
    /// relies on IsSet returning false for a null input.
    /// </summary>
    private string LastSeen(DateTime? lastSeenUtc)
    {
        if (!BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(lastSeenUtc))
        {
            return "";
        }
        return Brirobex.WebBlazor.Components.Extensions.DateTimeExtensions.LastSeenStringSinceUtc(lastSeenUtc.Value);
    }

    /// <summary>
    /// Returns either no style or a fixed 150px inline size. The width is applied only when the
    /// text has visible content.
    /// </summary>
    private string WideCellStyle(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return "";
        }
        return "inline-size: 150px;";
    }

    /// <summary>
    /// ArrivalTimeUtc and CheckInTimeUtc are passed straight to FormatTime, which takes a
    /// non-nullable DateTime. An unset value is therefore recognized by IsSet, not by null, and the
    /// helper returns null for it.
    /// </summary>
    private string CheckInTime(TeamMemberVisitDto visitDto)
    {
        if (!BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(visitDto.CheckInTimeUtc))
        {
            return null;
        }
        return FormatTime(visitDto.CheckInTimeUtc, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Returns the date half of the check-in, in the property's time zone. It returns null under
    /// the same IsSet rule as CheckInTime, so the two lines of the cell always appear or disappear
    /// together.
    /// </summary>
    private string CheckInDate(TeamMemberVisitDto visitDto)
    {
        if (!BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(visitDto.CheckInTimeUtc))
        {
            return null;
        }
        return FormatDate(visitDto.CheckInTimeUtc, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Formats the arrival time in the property's time zone, or returns null when IsSet reports
    /// that no arrival is recorded.
    /// </summary>
    private string ArrivalTime(TeamMemberVisitDto visitDto)
    {
        if (!BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(visitDto.ArrivalTimeUtc))
        {
            return null;
        }
        return FormatTime(visitDto.ArrivalTimeUtc, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Returns the date half of the arrival, following the same rule as ArrivalTime.
    /// </summary>
    private string ArrivalDate(TeamMemberVisitDto visitDto)
    {
        if (!BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(visitDto.ArrivalTimeUtc))
        {
            return null;
        }
        return FormatDate(visitDto.ArrivalTimeUtc, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// EndTimeUtc is nullable, so a missing departure is detected with HasValue before .Value is
    /// read for formatting.
    /// </summary>
    private string DepartureTime(TeamMemberVisitDto visitDto)
    {
        if (!visitDto.EndTimeUtc.HasValue)
        {
            return null;
        }
        return FormatTime(visitDto.EndTimeUtc.Value, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Returns the date half of the departure, with the same HasValue guard as DepartureTime.
    /// </summary>
    private string DepartureDate(TeamMemberVisitDto visitDto)
    {
        if (!visitDto.EndTimeUtc.HasValue)
        {
            return null;
        }
        return FormatDate(visitDto.EndTimeUtc.Value, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Returns null when no ETD exists. Otherwise it formats the nullable value's time part in the
    /// property's time zone.
    /// </summary>
    private string EtdTime(TeamMemberVisitDto visitDto)
    {
        if (!visitDto.EtdTimeUtc.HasValue)
        {
            return null;
        }
        return FormatTime(visitDto.EtdTimeUtc.Value, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Returns the date half of the ETD, with the same null rule as EtdTime.
    /// </summary>
    private string EtdDate(TeamMemberVisitDto visitDto)
    {
        if (!visitDto.EtdTimeUtc.HasValue)
        {
            return null;
        }
        return FormatDate(visitDto.EtdTimeUtc.Value, visitDto.PropertyTimezone);
    }

    /// <summary>
    /// Every date goes through here with the visit's PropertyTimezone. Two rows can therefore show
    /// dates in different zones for the same instant.
    /// </summary>
    private string FormatDate(DateTime dt, string timezone)
    {
        return BriroBex.Portable.Common.Extensions.DateTimeExtensions.UtcToTimeZoneDateString(dt, timezone);
    }

    /// <summary>
    /// Every time string goes through here. Like FormatDate, it converts from UTC using the
    /// timezone string carried on each visit.
    /// </summary>
    private string FormatTime(DateTime dt, string timezone)
    {
        return BriroBex.Portable.Common.Extensions.DateTimeExtensions.UtcToTimeZoneTimeString(dt, timezone);
    }

    /// <summary>
    /// The toggle changes the shared model object itself. The expand state survives later renders
    /// as long as the parent keeps passing the same instance, and re-rendering then shows or hides
    /// that row's child rows.
    /// </summary>
    private void ExpandClicked(TeamMemberLocationModel history)
    {
        history.Expanded = !history.Expanded;
        // The returned task is not awaited. The re-render is queued on the component's dispatcher
        // so the child rows and the chevron class pick up the new flag.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// True only while a current visit has an arrival set but no check-in and no end time. For
    /// example, arrival set, check-in unset and end unset shows "Arrived", while setting the end
    /// time removes the chip.
    /// </summary>
    private bool HasArrived(TeamMemberLocationModel model)
    {
        return model.CurrentVisit != null
            && BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(model.CurrentVisit.ArrivalTimeUtc)
            && !BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(model.CurrentVisit.CheckInTimeUtc)
            && !BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(model.CurrentVisit.EndTimeUtc);
    }

    /// <summary>
    /// True while a current visit has a check-in and no end time, whatever the arrival holds. Once
    /// EndTimeUtc is set, neither chip renders.
    /// </summary>
    private bool HasCheckedIn(TeamMemberLocationModel model)
    {
        return model.CurrentVisit != null
            && BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(model.CurrentVisit.CheckInTimeUtc)
            && !BriroBex.Portable.Common.Extensions.DateTimeExtensions.IsSet(model.CurrentVisit.EndTimeUtc);
    }

    /// <summary>
    /// Defaults to an empty list, so a parent that never sets the parameter hands the table an
    /// empty collection rather than null.
    /// </summary>
    [Parameter]
    public List<TeamMemberLocationModel> TeamMemberLocations { get; set; } = new List<TeamMemberLocationModel>();
}
