/*
 * Holds private state for a generic list component: a no-results flag, the selected value and the
 * searched items.
 */
namespace Brirobex.WebBlazor.Components.Shared;

public partial class SearchableList<T>
{
    private bool _displayNoResults;

    private object? _selectedValue;

    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    private IEnumerable<T> _searchedValues = new List<T>();
}
