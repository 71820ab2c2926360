using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Brand;

public partial class LinkLogo
{
    /// <summary>
    /// Logo's class
    /// </summary>
    [Parameter] public string Class { get; set; } = "";
    
    /// <summary>
    /// Should the logo be black, defaults to white
    /// </summary>
    [Parameter] public bool IsBlack { get; set; }
    
    /// <summary>
    /// The url the logo should link to
    /// </summary>
    [Parameter] public string Href { get; set; } = "#";
    
    /// <summary>
    /// Height of logo
    /// </summary>
    [Parameter] public string Height { get; set; }
    
    /// <summary>
    /// Additional In-Line Styling to the logo
    /// </summary>
    [Parameter] public string Style { get; set; }
}
