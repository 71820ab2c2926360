/*
 * One line of search result text with the font size and weight to show it in.
 */
using Brirobex.WebShared.Enums;
namespace Brirobex.WebBlazor.Components.Models;

public class SearchResultLineItem
{
    public string Text { get; set; } = null!;
    public FontSize FontSize { get; set; }
    public FontWeight FontWeight { get; set; }
}
