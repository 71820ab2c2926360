using Microsoft.AspNetCore.Components;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Services;
using static Portable.Dtos.Enums.EnvironmentType;

namespace Brirobex.WebBlazor.Components.Brand;

public partial class Logo
{
    /// <summary>
    /// Should the logo be black, defaults to white
    /// </summary>
    [Parameter] public bool IsBlack { get; set; }
    
    /// <summary>
    /// Should show environment logo as well
    /// </summary>
    [Parameter] public bool ShowEnv { get; set; } = true;

    /// <summary>
    /// Additional In-Line Styling to parent div
    /// </summary>
    [Parameter] public string Style { get; set; } = "";
    
    /// <summary>
    /// Height of logo
    /// </summary>
    [Parameter] public string Height { get; set; }
    
    /// <summary>
    /// Classes to add to the component styles
    /// </summary>
    [Parameter] public string Class { get; set; } = "";

    /// <summary>
    /// Height is added only when non-empty, the environment tint only when ShowEnv is on and not in
    /// ATO, and the caller's Style is appended last.
    /// </summary>
    private string StyleName => new StyleBuilder()
        .AddStyle("height", Height ?? "", !string.IsNullOrEmpty(Height))
        .AddStyle("background-color", GetColor, ShowEnv && Settings.Environment != ATO)
        .AddStyle(Style)
        .Build();

    /// <summary>
    /// Static assets of a Razor class library are served under _content/{assembly name}, so the
    /// path follows the assembly name.
    /// </summary>
    private string BaseImagePath => $"./_content/{typeof(Logo).Assembly.GetName().Name}/images";
    private string ImagePath => IsBlack ? $"{BaseImagePath}/brirobex-logo-nav-black.svg" : $"{BaseImagePath}/brirobex-logo-nav.svg";

    /// <summary>
    /// Unlisted environments map to an empty colour, and ATO gets no background at all because
    /// StyleName skips it.
    /// </summary>
    private string GetColor => Settings.Environment switch
    {
        Dev => "#219431",
        Qa => "#FFC107",
        Support => "#00A8E1",
        Uat => "#4286F5",
        Indemnity => "#647AF5",
        Demo => "#902A8B",
        _ => ""
    };

    [Inject] private ISettings Settings { get; set; }
}
