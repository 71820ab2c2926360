/*
 * Renders one user's avatar in one of three layouts chosen by flags: a large ginormous block, a
 * standalone avatar with an optional check badge, or a compact avatar for use inside an avatar
 * group. In every layout a non-blank ImageUri shows the picture, and a null, empty or whitespace
 * ImageUri falls back to text from GetInitials. The parameters are read on each render, so when a
 * parent changes one of them the next render follows it.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Utils;

namespace Brirobex.WebBlazor.Components.Profile
{
    public class UserAvatar : ComponentBase
    {
        [Parameter]
        public Size Size { get; set; } = Size.Medium;

        [Parameter]
        public string Name { get; set; } = "";

        [Parameter]
        public string? ImageUri { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [Parameter]
        public string? Style { get; set; }

        [Parameter]
        public bool IsInAvatarGroup { get; set; }

        /// <summary>
        /// When true, GetInitials returns Name unchanged, so a caller can pass a ready-made label
        /// such as "+3" that must not be shortened.
        /// </summary>
        [Parameter]
        public bool IsMaxAvatar { get; set; }

        /// <summary>
        /// Takes precedence over IsInAvatarGroup: when true, neither the group branch nor the
        /// check-badge branch is reached.
        /// </summary>
        [Parameter]
        public bool IsGinormous { get; set; }

        /// <summary>
        /// Only the standalone layout (IsGinormous false and IsInAvatarGroup false) renders the
        /// check image and its tooltip; the other two layouts ignore this flag.
        /// </summary>
        [Parameter]
        public bool ShowBlueCheck { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (IsGinormous)
            {
                __builder.OpenElement(0, "div");
                // A null Class concatenates as empty, giving "d-flex  ginormous"; the caller's
                // classes sit between the two fixed ones.
                __builder.AddAttribute(1, "class", ("d-flex " + Class) + " ginormous");
                if (string.IsNullOrWhiteSpace(ImageUri))
                {
                    // The Size parameter is ignored here, because the fallback avatar is always
                    // Size.Large; Style is applied only to this fallback, not to the image.
                    __builder.OpenComponent<global::MudBlazor.MudAvatar>(3);
                    __builder.AddComponentParameter(4, "class", (object)"avatar");
                    __builder.AddComponentParameter(5, "Size", (object)(global::MudBlazor.Size.Large));
                    __builder.AddComponentParameter(6, "style", (object)Style);
                    __builder.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.AddContent(8, GetInitials());
                    }
                    ));
                    __builder.CloseComponent();
                }
                else
                {
                    // The image path skips MudAvatar entirely and uses a plain img, whose size
                    // comes from the ginormous-profile-image class.
                    __builder.OpenElement(9, "img");
                    __builder.AddAttribute(10, "src", ImageUri);
                    __builder.AddAttribute(11, "class", "ginormous-profile-image");
                    __builder.AddAttribute(12, "alt", global::Brirobex.WebBlazor.Components.Resources.Resource.You);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            else
            {
                if (!IsInAvatarGroup)
                {
                    // Class goes on the container div rather than on the avatar, and the container
                    // also holds the optional badge that follows the avatar.
                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "avatar-container " + Class);
                    __builder.OpenComponent<global::MudBlazor.MudAvatar>(17);
                    __builder.AddComponentParameter(18, "class", (object)"avatar");
                    __builder.AddComponentParameter(19, "Size", (object)Size);
                    __builder.AddComponentParameter(21, "style", (object?)Style);
                    __builder.AddAttribute(22, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        // The same blank check as the ginormous branch, but here the image sits
                        // inside the MudAvatar, so both cases share its Size and style.
                        if (string.IsNullOrWhiteSpace(ImageUri))
                        {
                            __builder2.AddContent(23, GetInitials());
                        }
                        else
                        {
                            __builder2.OpenComponent<global::MudBlazor.MudImage>(20);
                            __builder2.AddComponentParameter(200, "Src", ImageUri);
                            __builder2.CloseComponent();
                        }
                    }
                    ));
                    __builder.CloseComponent();
                    if (ShowBlueCheck)
                    {
                        __builder.OpenComponent<global::MudBlazor.MudTooltip>(24);
                        __builder.AddComponentParameter(25, "Text", (object)global::Brirobex.WebBlazor.Components.Resources.Resource.Inducted);
                        __builder.AddAttribute(26, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenElement(27, "img");
                            __builder2.AddAttribute(28, "class", "blue-check");
                            __builder2.AddAttribute(29, "src", "_content/Brirobex.WebBlazor.Components/images/blue_check.svg");
                            __builder2.AddAttribute(30, "alt", global::Brirobex.WebBlazor.Components.Resources.Resource.InductedCheckmark);
                            __builder2.CloseElement();
                        }
                        ));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                }
                else
                {
                    // Group members get a fixed wrapper with no caller Class and no badge;
                    // UserAvatarGroup sets IsInAvatarGroup on both the real users and the overflow
                    // marker.
                    __builder.OpenElement(32, "div");
                    __builder.AddAttribute(33, "class", "d-flex ml-n1");
                    __builder.OpenComponent<global::MudBlazor.MudAvatar>(35);
                    __builder.AddComponentParameter(36, "style", (object?)Style);
                    __builder.AddComponentParameter(37, "Class", (object)"avatar");
                    __builder.AddComponentParameter(38, "Size", (object)Size);
                    __builder.AddAttribute(40, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        if (string.IsNullOrWhiteSpace(ImageUri))
                        {
                            __builder2.AddContent(41, GetInitials());
                        }
                        else
                        {
                            __builder2.OpenComponent<global::MudBlazor.MudImage>(39);
                            __builder2.AddComponentParameter(390, "Src", ImageUri);
                            __builder2.CloseComponent();
                        }
                    }
                    ));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
            }
        }
        private string GetInitials()
        {
            // Example: with IsMaxAvatar true and Name "+3" the text is "+3"; otherwise the whole
            // Name goes to NameUtils.GetInitials, including an empty string when Name keeps its
            // default.
            return IsMaxAvatar ? Name : NameUtils.GetInitials(Name);
        }
    }
}
