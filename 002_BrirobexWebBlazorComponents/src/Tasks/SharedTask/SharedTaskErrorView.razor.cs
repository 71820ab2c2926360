/*
 * Shows a full-page error screen for a shared task that can't be shown. A background image is laid
 * behind a column of localized text: a two-part heading, a message, details, and a button.
 * Clicking the button calls NavigateToAboutBrirobex, which sends the user to Links.AboutBrirobex
 * through the injected NavigationManager. The component takes no parameters. Its output depends
 * only on resource strings and that link, so every render produces the same tree.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using System.Net.Http;

namespace Brirobex.WebBlazor.Components.Tasks.SharedTask
{
    public class SharedTaskErrorView : ComponentBase
    {

        /// <summary>
        /// Filled by dependency injection before the component renders, so the click handler can
        /// use it without a null check. It is read only by NavigateToAboutBrirobex.
        /// </summary>
        [Inject]
        NavigationManager _navigationManager { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "b-b6a5fy6s36");
            __builder.OpenComponent<FullpageBackgroundImage>(2);
            // The path is relative to the app's base URI and points into the static assets this
            // component library exposes under _content.
            __builder.AddComponentParameter(3, nameof(FullpageBackgroundImage.ImagePath), "_content/Brirobex.WebBlazor.Components/images/public_task_view_error.png");
            __builder.AddComponentParameter(4, nameof(FullpageBackgroundImage.Style), "background-color: var(--mud-palette-drawer-background)");
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n\r\n    ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "white-text mx-16 public-task-content");
            __builder.AddAttribute(8, "b-b6a5fy6s36");
            __builder.OpenComponent<MudText>(9);
            __builder.AddComponentParameter(10, nameof(MudText.Typo), Typo.h2);
            __builder.AddComponentParameter(11, nameof(MudText.Class), "mt-16");
            // The second part of the heading is an h1 MudText in the tertiary color, nested inside
            // the h2's content. Part 1 and part 2 therefore render as one heading block, with the
            // second part larger and in the accent color.
            __builder.AddAttribute(12, nameof(MudText.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(13, Resource.SharedTaskErrorHeaderPart1);
                __builder2.OpenComponent<MudText>(14);
                __builder2.AddComponentParameter(15, nameof(MudText.Typo), Typo.h1);
                __builder2.AddComponentParameter(16, nameof(MudText.Color), Color.Tertiary);
                __builder2.AddAttribute(17, nameof(MudText.ChildContent), (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(18, Resource.SharedTaskErrorHeaderPart2);
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(19, "\r\n\r\n        ");
            __builder.OpenComponent<MudText>(20);
            __builder.AddComponentParameter(21, nameof(MudText.Typo), Typo.h5);
            __builder.AddComponentParameter(22, nameof(MudText.Class), "mt-7");
            __builder.AddAttribute(23, nameof(MudText.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(24, Resource.SharedTaskErrorMessage);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(25, "\r\n\r\n        ");
            __builder.OpenComponent<MudText>(26);
            __builder.AddComponentParameter(27, nameof(MudText.Typo), Typo.subtitle1);
            __builder.AddComponentParameter(28, nameof(MudText.Class), "mt-7");
            __builder.AddAttribute(29, nameof(MudText.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(30, Resource.SharedTaskErrorDetails);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(31, "\r\n\r\n        ");
            __builder.OpenComponent<BrirobexButton>(32);
            __builder.AddComponentParameter(33, nameof(BrirobexButton.Class), "my-13");
            // Creating the callback with this as receiver makes the component re-render after the
            // handler finishes. The handler itself only starts navigation.
            __builder.AddComponentParameter(34, nameof(BrirobexButton.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToAboutBrirobex));
            __builder.AddAttribute(35, nameof(BrirobexButton.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(36, Resource.AboutBrirobex);
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// This navigates with default options, so it is an in-app route change unless
        /// Links.AboutBrirobex points outside the app's base URI.
        /// </summary>
        private void NavigateToAboutBrirobex()
        {
            _navigationManager.NavigateTo(Links.AboutBrirobex);
        }
    }
}
