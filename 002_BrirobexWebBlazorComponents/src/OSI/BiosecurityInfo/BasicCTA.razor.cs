using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.OSI.BiosecurityInfo;

public partial class BasicCTA : ComponentBase
{
    /// <summary>
    /// Shown as the h3 text. A null heading renders an empty h3 rather than omitting it.
    /// </summary>
    [Parameter]
    public string Heading { get; set; }
    
    [Parameter]
    public string SubHeading { get; set; }
    
    [Parameter]
    public string ButtonText { get; set; }
    
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    

    /// <summary>
    /// Passed to BrirobexButton as its link, so it may be a mailto: address as well as a page URL.
    /// </summary>
    [Parameter]
    public string ButtonHref { get; set; }
    
    
    [Parameter]
    public string Class { get; set; }
    
    [Parameter]
    public string ContentClass { get; set; }
    
    
    
    /// <summary>
    /// CssBuilder skips a null or empty Class, so the base "basic-cta" class is always kept and
    /// caller classes are appended after it.
    /// </summary>
    private string CombinedClass =>
        new CssBuilder("basic-cta")
            .AddClass(Class)
            .Build();
    
    /// <summary>
    /// Same rule for the inner wrapper: "basic-cta-content" always stays, and ContentClass is added
    /// only when given.
    /// </summary>
    private string ContentCombinedClass =>
        new CssBuilder("basic-cta-content")
            .AddClass(ContentClass)
            .Build(); 
}
