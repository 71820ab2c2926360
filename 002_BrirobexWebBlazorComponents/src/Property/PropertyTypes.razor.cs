/*
 * Code-behind for a FarmType selector that can be disabled. Value and ValueChanged form the pair
 * used for two-way binding.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Property;

public partial class PropertyTypes : ComponentBase
{
    /// <summary>
    /// Built once for each component instance. It lists every FarmType value, sorted by its
    /// description text rather than by its numeric value.
    /// </summary>
    private readonly List<FarmType> _orderedPropertyTypes = System.Enum.GetValues<FarmType>()
                                                                       .OrderBy(ft => ft.GetDescriptionFromEnumValue())
                                                                       .ToList();
    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public List<FarmType> Value { get; set; }

    [Parameter]
    public EventCallback<List<FarmType>> ValueChanged { get; set; }
}
