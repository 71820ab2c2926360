/*
 * Renders one team leader's name with down and up arrow buttons that change that leader's place in
 * a call order. The parent passes the leader, the full TeamLeadersCallOrder list and an
 * OrderChanged callback. A move swaps CallSequence values between this leader's list entry and the
 * adjacent entry, then invokes OrderChanged so the parent can react. The list is a reference
 * passed in by the parent, so the swapped values are seen through the parent's reference without
 * any copying back.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Brirobex.WebBlazor.Components.Models.Users;

namespace Brirobex.WebBlazor.Components.Teams;

public class OverdueDialerItem : ComponentBase
{
    private const string CssScope = "b-geshw3ku04";

    /// <summary>
    /// SVG path markup passed to MudIconButton as the icon content.
    /// </summary>
    private const string ArrowDownIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 12l-1.41-1.41L13 16.17V4h-2v12.17l-5.58-5.59L4 12l8 8 8-8z\"/>";

    private const string ArrowUpIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M4 12l1.41 1.41L11 7.83V20h2V7.83l5.58 5.59L20 12l-8-8-8 8z\"/>";

    [Parameter]
    public TeamLeadersToOrderModel TeamLeader { get; set; } = new TeamLeadersToOrderModel();

    [Parameter]
    public EventCallback OrderChanged { get; set; }

    [Parameter]
    public List<TeamLeadersToOrderModel> TeamLeadersCallOrder { get; set; } = [];
    /// <summary>
    /// CallSequence is treated as 1-based: with three leaders, sequence 3 cannot move down and
    /// sequence 1 cannot move up.
    /// </summary>
    private bool IsMoveDownDisabled => TeamLeader.CallSequence >= TeamLeadersCallOrder.Count;
    private bool IsMoveUpDisabled => TeamLeader.CallSequence <= 1;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "overdue-item");
        builder.AddAttribute(2, CssScope);

        builder.OpenComponent<MudText>(3);
        builder.AddComponentParameter(4, "class", "d-flex");
        builder.AddComponentParameter(5, "Style", "align-items: center");
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(7, TeamLeader.Name);
        }));
        builder.CloseComponent();

        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "d-flex flex-row gap-2");
        builder.AddAttribute(11, CssScope);

        // When a move is not allowed, the button is still drawn, marked disabled and without
        // OnClick, so both arrows always appear.
        if (!IsMoveDownDisabled)
        {
            builder.OpenComponent<MudIconButton>(12);
            builder.AddComponentParameter(13, "Icon", ArrowDownIcon);
            builder.AddComponentParameter(14, "Color", Color.Primary);
            builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MoveLeaderDown));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudIconButton>(16);
            builder.AddComponentParameter(17, "Icon", ArrowDownIcon);
            builder.AddComponentParameter(18, "disabled", true);
            builder.CloseComponent();
        }

        if (!IsMoveUpDisabled)
        {
            builder.OpenComponent<MudIconButton>(19);
            builder.AddComponentParameter(20, "Icon", ArrowUpIcon);
            builder.AddComponentParameter(21, "Color", Color.Primary);
            builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MoveLeaderUp));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudIconButton>(23);
            builder.AddComponentParameter(24, "Icon", ArrowUpIcon);
            builder.AddComponentParameter(25, "disabled", true);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task MoveLeaderDown()
    {
        // Same bound as IsMoveDownDisabled, checked again when the click is handled.
        if (TeamLeader.CallSequence < TeamLeadersCallOrder.Count)
        {
            int leaderIndex = GetLeaderIndex(TeamLeader);
            // Swaps sequence numbers with the entry after this one in list order, while the
            // entries themselves keep their list positions. Example: in [A=1, B=2, C=3], moving B
            // down gives B=3 and C=2.
            var tempSequence = TeamLeadersCallOrder[leaderIndex].CallSequence;
            TeamLeadersCallOrder[leaderIndex].CallSequence = TeamLeadersCallOrder[leaderIndex + 1].CallSequence;
            TeamLeadersCallOrder[leaderIndex + 1].CallSequence = tempSequence;
            // The parent is notified only after the swap, so it sees the new numbers.
            await OrderChanged.InvokeAsync();
        }
    }

    private async Task MoveLeaderUp()
    {
        if (TeamLeader.CallSequence > 1)
        {
            int leaderIndex = GetLeaderIndex(TeamLeader);
            // Mirror of MoveLeaderDown, swapping with the entry before this one. In [A=1, B=2,
            // C=3], moving B up gives B=1 and A=2.
            var tempSequence = TeamLeadersCallOrder[leaderIndex].CallSequence;
            TeamLeadersCallOrder[leaderIndex].CallSequence = TeamLeadersCallOrder[leaderIndex - 1].CallSequence;
            TeamLeadersCallOrder[leaderIndex - 1].CallSequence = tempSequence;
            await OrderChanged.InvokeAsync();
        }
    }

    private int GetLeaderIndex(TeamLeadersToOrderModel leader)
    {
        // Matches entries with ==, and FindIndex returns -1 when no entry matches.
        return TeamLeadersCallOrder.FindIndex(l => l == leader);
    }
}
