/*
 * Renders three user images in a MudAvatarGroup capped at three. The second user's image is larger
 * and is pulled toward its neighbours by the mx-n4 negative margin class. Each avatar is wrapped
 * in a flex div and shows only the user's image, and no display names are rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Profile;

public class ThreeAvatars : ComponentBase
{
    [Parameter] public UserProfileModel FirstUser { get; set; }
    [Parameter] public UserProfileModel SecondUser { get; set; }
    [Parameter] public UserProfileModel ThirdUser { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAvatarGroup>(0);
        builder.AddComponentParameter(1, "Spacing", 0);
        builder.AddComponentParameter(2, "MaxSize", Size.Large);
        builder.AddComponentParameter(3, "Max", 3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(group =>
        {
            // Only ProfileImage is read through the null-conditional, so each user model must be
            // set, while a missing image just gives a null Src.
            AddAvatar(group, 5, "d-flex", "grey", Size.Medium, FirstUser.ProfileImage?.Uri);
            AddAvatar(group, 6, "d-flex mx-n4", "blue", Size.Large, SecondUser.ProfileImage?.Uri);
            AddAvatar(group, 7, "d-flex", "green", Size.Medium, ThirdUser.ProfileImage?.Uri);
        }));
        builder.CloseComponent();
    }

    private static void AddAvatar(RenderTreeBuilder group, int sequence, string wrapperClass, string avatarClass, Size size, string image)
    {
        // Each avatar opens a region keyed by the caller's sequence, so the same inner numbers 0
        // to 5 can serve all three avatars.
        group.OpenRegion(sequence);
        group.OpenElement(0, "div");
        group.AddAttribute(1, "class", wrapperClass);
        group.OpenComponent<MudAvatar>(2);
        group.AddComponentParameter(3, "Class", avatarClass);
        group.AddComponentParameter(4, "Size", size);
        group.AddAttribute(5, "ChildContent", (RenderFragment)(avatar => { avatar.OpenComponent<MudImage>(0); avatar.AddComponentParameter(1, "Src", image); avatar.CloseComponent(); }));
        group.CloseComponent();
        group.CloseElement();
        group.CloseRegion();
    }
}
