/*
 * Renders one selectable Card for each distinct value of the enum T. Each card shows a badge with
 * the status's localized upper-case name and, below it, that status's count. Clicking a card adds
 * its status to, or removes it from, the SelectedStatuses list in place, and then reports the same
 * list through SelectedStatusesChanged. Counts can come in as a parameter or be pushed later
 * through SetCountByStatus; until a status has a count, its card shows a loading skeleton.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.EnumExtensions;
using static MudBlazor.Colors;
using Brirobex.WebBlazor.Components.Badges;

namespace Brirobex.WebBlazor.Components.Cards
{
    public class StatusFilterCardRow<T> : ComponentBase where T : struct, Enum
    {
        /// <summary>
        /// Must not be null: it is read during every render and mutated directly on click.
        /// </summary>
        [Parameter] public List<T> SelectedStatuses { get; set; }

        [Parameter] public EventCallback<List<T>> SelectedStatusesChanged { get; set; }

        [Parameter] public Dictionary<T, int> CountByStatus { get; set; }

        /// <summary>
        /// Must not be null: it is invoked once per status on every render.
        /// </summary>
        [Parameter] public Func<T, BadgeColor> GetBadgeColor { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-row flex-wrap gap-4");

            // Enum.GetValues returns one entry per name, so aliased names repeat a value. Distinct
            // keeps a single card for each underlying value.
            foreach (var status in Enum.GetValues<T>().Distinct())
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "flex");
                builder.AddAttribute(4, "style", "flex: 1; min-width: 160px; flex-shrink: 0;");

                builder.OpenComponent<Card>(5);
                // Each foreach iteration has its own status variable, so each card's lambda
                // toggles the status that card shows.
                builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create(this, () => OnStatusClicked(status)));
                builder.AddAttribute(7, "HasShadow", false);
                builder.AddAttribute(8, "HasContentPadding", false);
                builder.AddAttribute(9, "IsSelectable", true);
                // List.Contains uses the enum's default equality, so a value appears selected as
                // soon as it is in the list.
                builder.AddAttribute(10, "IsSelected", SelectedStatuses.Contains(status));
                builder.AddAttribute(11, "Class", "flex-grow-1 gap-2 px-6 py-3");
                builder.AddAttribute(12, "CardHeader", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenElement(13, "div");
                    headerBuilder.OpenComponent<OpBadge>(14);
                    headerBuilder.AddAttribute(15, "Text", status.GetLocalizedDescription().ToUpperInvariant());
                    headerBuilder.AddAttribute(16, "Color", GetBadgeColor.Invoke(status));
                    headerBuilder.AddAttribute(17, "Variant", BadgeVariant.Secondary);
                    headerBuilder.AddAttribute(18, "StartContent", (RenderFragment)(dotBuilder =>
                    {
                        dotBuilder.OpenComponent<ColoredDot>(19);
                        dotBuilder.AddAttribute(20, "Color", "currentColor");
                        dotBuilder.AddAttribute(21, "Class", "color-dot-sm");
                        dotBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                }));
                builder.AddAttribute(22, "CardContent", (RenderFragment)(contentBuilder =>
                {
                    // A missing dictionary or a missing key shows the skeleton, while a stored
                    // count of 0 is rendered as "0".
                    if (CountByStatus == null || !CountByStatus.TryGetValue(status, out int count))
                    {
                        contentBuilder.OpenComponent<MudBlazor.MudSkeleton>(23);
                        contentBuilder.AddAttribute(24, "Width", "100%");
                        contentBuilder.AddAttribute(25, "Height", "2rem");
                        contentBuilder.AddAttribute(26, "SkeletonType", MudBlazor.SkeletonType.Text);
                        contentBuilder.CloseComponent();
                        return;
                    }

                    contentBuilder.OpenComponent<BrirobexText>(27);
                    contentBuilder.AddAttribute(28, "Size", FontSize.TextXl);
                    contentBuilder.AddAttribute(29, "Weight", FontWeight.Medium);
                    contentBuilder.AddAttribute(30, "Color", (FontColor?)FontColor.Tertiary);
                    contentBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(32, count);
                    }));
                    contentBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// This is meant to be called through a component reference. Re-rendering through
        /// InvokeAsync keeps StateHasChanged on the renderer's dispatcher. If the parent also binds
        /// CountByStatus, its next render replaces the value set here.
        /// </summary>
        public async Task SetCountByStatus(Dictionary<T, int> countByStatus)
        {
            this.CountByStatus = countByStatus;
            await InvokeAsync(() => StateHasChanged());
        }

        /// <summary>
        /// Toggles in place, and Remove takes out only the first occurrence. For example, starting
        /// from [A], clicking A gives [], and clicking B then gives [B].
        /// </summary>
        private void OnStatusClicked(T status)
        {
            if (SelectedStatuses.Contains(status))
            {
                SelectedStatuses.Remove(status);
            }
            else
            {
                SelectedStatuses.Add(status);
            }

            // The callback receives the same list instance the parent supplied, already changed.
            SelectedStatusesChanged.InvokeAsync(SelectedStatuses);
        }
    }
}
