/*
 * Shows three fixed sample personas, each with a display name and a square image from the
 * library's static content, by handing them to ThreeAvatars. The models are built once per
 * component instance and passed unchanged on every render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos.Images;

namespace Brirobex.WebBlazor.Components.Profile;

public class PersonaAvatars : ComponentBase
{
    /// <summary>
    /// The _content prefix is the path where a Razor class library's static web assets are served.
    /// </summary>
    private readonly UserProfileModel _firstUser = new()
    {
        UserDisplayName = "Posetone",
        ProfileImage = new ImageDto { Uri = "_content/Brirobex.WebBlazor.Components/images/personas/posetone_square.webp" }
    };

    private readonly UserProfileModel _secondUser = new()
    {
        UserDisplayName = "Clive",
        ProfileImage = new ImageDto { Uri = "_content/Brirobex.WebBlazor.Components/images/personas/clive_square.webp" }
    };

    private readonly UserProfileModel _thirdUser = new()
    {
        UserDisplayName = "Claire",
        ProfileImage = new ImageDto { Uri = "_content/Brirobex.WebBlazor.Components/images/personas/claire_square.webp" }
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ThreeAvatars>(0);
        builder.AddComponentParameter(1, "FirstUser", _firstUser);
        builder.AddComponentParameter(2, "SecondUser", _secondUser);
        builder.AddComponentParameter(3, "ThirdUser", _thirdUser);
        builder.CloseComponent();
    }
}
