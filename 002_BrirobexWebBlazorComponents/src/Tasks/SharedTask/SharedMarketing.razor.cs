/*
 * Renders the marketing side panel for shared tasks: a logo, a localized heading and three
 * localized list items in a centered column, followed by the app download footer. The two
 * parameters only affect the footer. DisableNavigation is passed down to the footer and then on to
 * its download badges. ShowFooterOnMobile decides whether the footer appears at every screen width
 * or only on wider screens. The component keeps no state of its own; each render rebuilds the tree
 * from the parameters and resource strings.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Tasks.SharedTask
{
    public class SharedMarketing : ComponentBase
    {

        /// <summary>
        /// Passed unchanged to the footer's Disabled parameter in both branches below. It therefore
        /// affects only the download badges, not the heading or the side bar items.
        /// </summary>
        [Parameter]
        public bool DisableNavigation { get; set; }

        /// <summary>
        /// Defaults to true, so the footer shows at every width unless a parent passes false. With
        /// false, the same footer is wrapped so that it is hidden at small and smaller breakpoints.
        /// </summary>
        [Parameter]
        public bool ShowFooterOnMobile { get; set; } = true;

        /// <summary>
        /// The first argument of each builder call is a fixed sequence number that Blazor's diffing
        /// uses to match frames between renders. Each number is unique within this method, so any
        /// added call needs its own new number and must not reuse one.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "d-flex flex-column bg-img white-text");
            __builder.AddAttribute(2, "b-wwiclb61sf");
            __builder.AddMarkupContent(3, "<img class=\"align-self-center logo-image my-5\" src=\"_content/Brirobex.WebBlazor.Components/images/logo_white.png\" b-wwiclb61sf>\r\n    \r\n    ");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "mx-auto");
            __builder.AddAttribute(6, "b-wwiclb61sf");
            __builder.OpenComponent<MudText>(7);
            __builder.AddComponentParameter(8, nameof(MudText.Typo), Typo.h4);
            __builder.AddComponentParameter(9, nameof(MudText.GutterBottom), true);
            __builder.AddAttribute(10, nameof(MudText.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(11, Resource.SharedTaskSideBarHeader);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(12, "\r\n\r\n        ");
            __builder.OpenComponent<SideBarItem>(13);
            __builder.AddComponentParameter(14, nameof(SideBarItem.Class), "marketing-text");
            __builder.AddComponentParameter(15, nameof(SideBarItem.Text), Resource.SharedMarketingListItem1);
            __builder.CloseComponent();
            __builder.AddMarkupContent(16, "\r\n        ");
            __builder.OpenComponent<SideBarItem>(17);
            __builder.AddComponentParameter(18, nameof(SideBarItem.Class), "marketing-text");
            __builder.AddComponentParameter(19, nameof(SideBarItem.Text), Resource.SharedMarketingListItem2);
            __builder.CloseComponent();
            __builder.AddMarkupContent(20, "\r\n        ");
            __builder.OpenComponent<SideBarItem>(21);
            __builder.AddComponentParameter(22, nameof(SideBarItem.Class), "marketing-text");
            __builder.AddComponentParameter(23, nameof(SideBarItem.Text), Resource.SharedMarketingListItem3);
            __builder.CloseComponent();
            // Closes the centered column, so the footer below becomes a direct child of the outer
            // flex column and sits under the heading and list.
            __builder.CloseElement();
            if (ShowFooterOnMobile)
            {
                __builder.OpenComponent<SharedMarketingViewFooter>(24);
                __builder.AddComponentParameter(25, nameof(SharedMarketingViewFooter.Disabled), DisableNavigation);
                __builder.CloseComponent();
            }
            else
            {
                // Renders the same footer as the other branch but under its own sequence numbers.
                // MudHidden with SmAndDown hides its child on small and extra-small screens and
                // shows it on wider ones.
                __builder.OpenComponent<MudHidden>(26);
                __builder.AddComponentParameter(27, nameof(MudHidden.Breakpoint), Breakpoint.SmAndDown);
                __builder.AddAttribute(28, nameof(MudHidden.ChildContent), (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<SharedMarketingViewFooter>(29);
                    __builder2.AddComponentParameter(30, nameof(SharedMarketingViewFooter.Disabled), DisableNavigation);
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }
    }
}
