/*
 * Renders a responsive MudBlazor grid of property cards, one for each DTO that passes the text
 * filter, ordered by name. PropertyUrl and RisksOrIncidentsUrl compute each card's links. The
 * parent's delete and share callbacks and the delete label are handed to every card unchanged. The
 * filter and sort run again on every render, so a new Filter or Properties value updates the grid
 * without any cached state.
 */
using System.Collections.Generic;
using System.Linq;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Properties;
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Property;

#pragma warning disable CA1050
public class PropertyCardGrid : ComponentBase
{
    [Parameter] public string? Filter { get; set; }

    [Parameter] public string? Class { get; set; }

    /// <summary>
    /// Defaults to an empty list. If the parent passes null explicitly, the null-conditional in the
    /// render still handles it and shows an empty grid.
    /// </summary>
    [Parameter] public IEnumerable<PropertyCardDto> Properties { get; set; } = new List<PropertyCardDto>();

    [Parameter] public EventCallback<PropertyCardDto> DeleteCardAction { get; set; }

    [Parameter] public EventCallback<PropertyCardDto> ShareCardAction { get; set; }

    [Parameter] public string DeleteCardActionText { get; set; } = Resource.Delete;

    private string PropertyUrl(PropertyCardDto card)
    {
        return PageUrls.Properties.Risks(card.Id);
    }

    /// <summary>
    /// The new-reports tag links to incidents only when at least one new incident exists. For
    /// example, NumNewIncidents 2 gives Incidents(card.Id), while 0 or a negative count falls back
    /// to Risks(card.Id).
    /// </summary>
    private string RisksOrIncidentsUrl(PropertyCardDto card)
    {
        if (card.NumNewIncidents <= 0)
        {
            return PageUrls.Properties.Risks(card.Id);
        }

        return PageUrls.Properties.Incidents(card.Id);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudBlazor.MudGrid>(0);
        __builder.AddComponentParameter(1, "Spacing", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(3));
        __builder.AddComponentParameter(2, "Class", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Class));
        __builder.AddAttribute(3, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // The filter is applied before sorting. OrderBy is stable, so cards with equal names
            // keep their input order.
            var cards = Properties?.Where(p => p.MatchesFilter(Filter))
                                   .OrderBy(p => p?.Name)
                                   .ToList()
                        ?? new List<PropertyCardDto>();

            foreach (var card in cards)
            {
                // Sequence numbers stay fixed inside the loop because Blazor diffing matches them
                // to source positions. They must not be derived from the loop index.
                __builder2.OpenComponent<MudBlazor.MudItem>(4);
                // Each value is columns out of 12: one card per row on xs, two on sm, three on md,
                // four on lg and six on xxl.
                __builder2.AddComponentParameter(5, "xs", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(12));
                __builder2.AddComponentParameter(6, "sm", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(6));
                __builder2.AddComponentParameter(7, "md", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
                __builder2.AddComponentParameter(8, "lg", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(3));
                __builder2.AddComponentParameter(9, "xxl", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(2));
                __builder2.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Brirobex.WebBlazor.Components.Property.PropertyCard>(11);
                    __builder3.AddComponentParameter(12, "Property", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(card));
                    __builder3.AddComponentParameter(13, "Href", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PropertyUrl(card)));
                    __builder3.AddComponentParameter(14, "NewReportsTagHref", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(RisksOrIncidentsUrl(card)));
                    // Delete and share are forwarded from the parent as given. The grid adds no
                    // handling of its own before the card receives them.
                    __builder3.AddComponentParameter(15, "DeleteAction", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, DeleteCardAction)));
                    __builder3.AddComponentParameter(16, "ShareAction", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShareCardAction)));
                    __builder3.AddComponentParameter(17, "DeleteActionText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(DeleteCardActionText));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
        }
        ));
        __builder.CloseComponent();
    }
}
