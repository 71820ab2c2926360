/*
 * Renders a clickable flex row with a user's avatar and, optionally, the user's display name, all
 * scaled by one ProfileSize setting. Three computed properties turn ProfileSize into an avatar
 * size, a font size and a margin class, and each falls back to the Medium value for any unlisted
 * enum value. A click invokes OnClick and is stopped from reaching parent elements. With no User,
 * only the empty clickable div is rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Profile;

public class BasicUserProfileLabel : ComponentBase
{
    #region Dependency Injection

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    #endregion

    [Parameter] public BasicUserProfileModel User { get; set; }
    [Parameter] public bool ShowDetails { get; set; }
    [Parameter] public UserProfileSize ProfileSize { get; set; } = UserProfileSize.Medium;
    [Parameter] public Size Size { get; set; }
    [Parameter] public FontColor FontColor { get; set; } = FontColor.BrirobexDarkCharcoal;
    [Parameter] public string Class { get; set; }
    [Parameter] public string AvatarStyle { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }

    /// <summary>
    /// XSmall and Small render the same on all three scales. XxSmall differs from them only by its
    /// smaller text and its ml-1 margin.
    /// </summary>
    private Size AvatarSize => ProfileSize switch
    {
        UserProfileSize.XxSmall => Size.Small,
        UserProfileSize.XSmall => Size.Small,
        UserProfileSize.Small => Size.Small,
        UserProfileSize.Medium => Size.Medium,
        UserProfileSize.Large => Size.Large,
        _ => Size.Medium
    };

    /// <summary>
    /// Only Large gets medium text. XxSmall gets the smallest text, and every other size, including
    /// the fallback, gets extra-small text.
    /// </summary>
    private FontSize FontSize => ProfileSize switch
    {
        UserProfileSize.XxSmall => FontSize.Size_XxSmall,
        UserProfileSize.XSmall => FontSize.Size_Xsmall,
        UserProfileSize.Small => FontSize.Size_Xsmall,
        UserProfileSize.Medium => FontSize.Size_Xsmall,
        UserProfileSize.Large => FontSize.Size_Medium,
        _ => FontSize.Size_Xsmall
    };

    /// <summary>
    /// Sets the gap between avatar and name, from ml-1 at XxSmall up to ml-3 at Large.
    /// </summary>
    private string MarginClass => ProfileSize switch
    {
        UserProfileSize.XxSmall => "ml-1",
        UserProfileSize.XSmall => "ml-2",
        UserProfileSize.Small => "ml-2",
        UserProfileSize.Medium => "ml-2",
        UserProfileSize.Large => "ml-3",
        _ => "ml-2"
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null Class joins as an empty string, leaving only a trailing space.
        builder.AddAttribute(1, "class", "d-flex align-center " + Class);
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        // Stops the click from bubbling, so an enclosing clickable element does not also react
        // when this label is clicked.
        builder.AddEventStopPropagationAttribute(3, "onclick", true);

        if (User != null)
        {
            builder.OpenComponent<UserAvatar>(4);
            builder.AddComponentParameter(5, "Size", AvatarSize);
            builder.AddComponentParameter(6, "Name", User.UserDisplayName);
            // A user without a profile image passes a null ImageUri.
            builder.AddComponentParameter(7, "ImageUri", User.ProfileImage?.Uri);
            builder.AddComponentParameter(8, "style", AvatarStyle);
            builder.CloseComponent();

            if (ShowDetails)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", MarginClass);
                builder.OpenComponent<BrirobexText>(11);
                builder.AddComponentParameter(12, "Size", FontSize);
                builder.AddComponentParameter(13, "Weight", FontWeight.SemiBold);
                builder.AddComponentParameter(14, "Color", (FontColor?)FontColor);
                builder.AddComponentParameter(15, "Id", "user-name");
                builder.AddAttribute(16, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(17, User.UserDisplayName);
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }

    public enum UserProfileSize
    {
        XxSmall,
        XSmall,
        Small,
        Medium,
        Large
    }
}
