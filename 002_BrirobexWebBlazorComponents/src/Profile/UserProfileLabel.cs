/*
 * Renders a horizontal row with a user's avatar and, optionally, a text column with the display
 * name, a company name and the email. The avatar is delegated to UserAvatar, which gets the user's
 * display name and profile image URI and chooses between the image and initials itself. When User
 * is null only the empty outer div is rendered. DarkMode changes nothing but the text colors.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Profile
{
    public class UserProfileLabel : ComponentBase
    {
        [Parameter]
        public UserProfileModel? User { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Parameter]
        public bool ShowDetails { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [Parameter]
        public string? AvatarStyle { get; set; }

        [Parameter]
        public Size Size { get; set; } = Size.Medium;

        [Parameter]
        public bool DarkMode { get; set; } = false;

        [Parameter]
        public string? CompanyName { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // A null Class concatenates as empty, leaving the trailing space in the class string.
            __builder.AddAttribute(1, "class", ("d-flex align-center gap-2 " + Class));
            if (User != null)
            {
                // Size and the avatar style reach UserAvatar's standalone layout; IsGinormous,
                // IsInAvatarGroup and ShowBlueCheck are left at false.
                __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Profile.UserAvatar>(3);
                __builder.AddComponentParameter(4, "Size", (object)Size);
                __builder.AddComponentParameter(5, "Name", (object?)User.UserDisplayName);
                __builder.AddComponentParameter(6, "ImageUri", (object?)User.ProfileImage?.Uri);
                // Forwards AvatarStyle to UserAvatar's Style property; Blazor matches component
                // parameter names case-insensitively, so the lowercase name binds.
                __builder.AddComponentParameter(7, "style", (object?)AvatarStyle);
                __builder.CloseComponent();
                if (ShowDetails)
                {
                    __builder.OpenElement(8, "div");
                    // The truncate class on the wrapper and on each text line keeps long values
                    // within the row, while the name line also sets wrapping styles so a long name
                    // can break across lines.
                    __builder.AddAttribute(9, "class", "ml-2 truncate");
                    __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Text.BrirobexText>(11);
                    __builder.AddComponentParameter(12, "Size", (object)FontSize.SM);
                    __builder.AddComponentParameter(13, "Weight", (object)FontWeight.Medium);
                    // In dark mode the name uses FontColor.Secondary and in light mode
                    // FontColor.Primary; the company line repeats this choice, and the email uses
                    // Tertiary in dark mode.
                    __builder.AddComponentParameter(14, "Color", (object)(FontColor?)(DarkMode ? FontColor.Secondary : FontColor.Primary));
                    __builder.AddComponentParameter(15, "Class", (object)"truncate");
                    __builder.AddComponentParameter(16, "Id", (object)"user-name");
                    __builder.AddComponentParameter(17, "Style", (object)"text-wrap: wrap; word-break: break-word;");
                    __builder.AddAttribute(18, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.AddContent(19, User.UserDisplayName);
                    }
                    ));
                    __builder.CloseComponent();
                    // Skipped only for null or empty text; a whitespace-only CompanyName still
                    // renders a line.
                    if (!string.IsNullOrEmpty(CompanyName))
                    {
                        // Uses the same size, weight and color as the name so the company reads
                        // alongside it, but without the name's wrapping style.
                        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Text.BrirobexText>(20);
                        __builder.AddComponentParameter(21, "Size", (object)FontSize.SM);
                        __builder.AddComponentParameter(22, "Weight", (object)FontWeight.Medium);
                        __builder.AddComponentParameter(23, "Color", (object)(FontColor?)(DarkMode ? FontColor.Secondary : FontColor.Primary));
                        __builder.AddComponentParameter(24, "Class", (object)"truncate");
                        __builder.AddComponentParameter(25, "Id", (object)"user-name");
                        __builder.AddAttribute(26, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.AddContent(27, CompanyName);
                        }
                        ));
                        __builder.CloseComponent();
                    }
                    __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Text.BrirobexText>(28);
                    __builder.AddComponentParameter(29, "Size", (object)FontSize.SM);
                    __builder.AddComponentParameter(30, "Color", (object)(FontColor?)(DarkMode ? FontColor.Tertiary : FontColor.Primary));
                    __builder.AddComponentParameter(31, "Class", (object)"truncate");
                    __builder.AddComponentParameter(32, "Id", (object)"user-email");
                    __builder.AddAttribute(33, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        // The email line is always rendered when details are shown, even for a
                        // null or empty Email; only the company line is conditional.
                        __builder2.AddContent(34, User.Email);
                    }
                    ));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }
    }
}
