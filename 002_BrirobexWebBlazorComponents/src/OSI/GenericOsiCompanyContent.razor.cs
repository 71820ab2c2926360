/*
 * Renders fixed informational text in two blocks. The first block is a bold title followed by an
 * indented list of three check-marked lines. The second block is another bold title, two body
 * paragraphs, a second indented list of three check-marked lines and a closing subtitle-sized
 * paragraph. The component takes no parameters, injects nothing and keeps no state, so its output
 * changes only with the Resource strings, which supply every visible sentence. Layout comes from
 * the utility class names on the wrapper divs and from the Size, Weight and Class parameters given
 * to each BrirobexText.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.OSI;

public class GenericOsiCompanyContent : ComponentBase
{
    /// <summary>
    /// The numbers passed to each call are sequence numbers, running from 0 to 103 through this
    /// method and its nested ChildContent fragments. The renderer uses them to match nodes between
    /// renders, so any new content needs fresh numbers rather than reused ones, and existing ones
    /// should not be renumbered casually.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Outer wrapper of the first block; its classes stack the children in a flex column with a
        // gap and a top margin.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex flex-column gap-4 mt-5");
        __builder.OpenComponent<BrirobexText>(2);
        // TypeCheck only fixes the static type of each value; the component receives the value
        // unchanged.
        __builder.AddComponentParameter(3, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Title));
        __builder.AddComponentParameter(4, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Bold));
        // ChildContent is a RenderFragment lambda that writes into its own builder, __builder2.
        // Its sequence numbers carry on from the outer count, so none repeat in this method.
        __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.AddContent(6, Resource.WhatDoYouGet);
        }
        ));
        __builder.CloseComponent();
        // Markup holding only line breaks and spaces, kept as text nodes between sibling elements.
        __builder.AddMarkupContent(7, "\r\n    ");
        // Indented container for the first list; px-4 adds horizontal padding so the lines sit
        // inward from the title.
        __builder.OpenElement(8, "div");
        __builder.AddAttribute(9, "class", "d-flex flex-column gap-4 px-4");
        // Each list line is a BrirobexText with Class d-flex gap-2, which lays the icon and the
        // sentence out in a row. The three lines differ only in their Resource string and sequence
        // numbers.
        __builder.OpenComponent<BrirobexText>(10);
        __builder.AddComponentParameter(11, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(12, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(13, "Class", "d-flex gap-2");
        __builder.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            // The same icon name and Primary colour are repeated in each of the six list items in
            // this method, so changing the marker means editing every copy.
            __builder2.OpenComponent<MudBlazor.MudIcon>(15);
            __builder2.AddComponentParameter(16, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("icon-check-circle"));
            __builder2.AddComponentParameter(17, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(18, "\r\n            ");
            __builder2.AddContent(19, Resource.WhatYouGetLine1);
        }
        ));
        // Ends the BrirobexText for this line. Its parameters and ChildContent have to be added
        // between the open and this close.
        __builder.CloseComponent();
        __builder.AddMarkupContent(20, "\r\n        ");
        __builder.OpenComponent<BrirobexText>(21);
        __builder.AddComponentParameter(22, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(23, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(24, "Class", "d-flex gap-2");
        __builder.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<MudBlazor.MudIcon>(26);
            __builder2.AddComponentParameter(27, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("icon-check-circle"));
            __builder2.AddComponentParameter(28, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(29, "\r\n            ");
            __builder2.AddContent(30, Resource.WhatYouGetLine2);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(31, "\r\n        ");
        __builder.OpenComponent<BrirobexText>(32);
        __builder.AddComponentParameter(33, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(34, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(35, "Class", "d-flex gap-2");
        __builder.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<MudBlazor.MudIcon>(37);
            __builder2.AddComponentParameter(38, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("icon-check-circle"));
            __builder2.AddComponentParameter(39, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(40, "\r\n            ");
            __builder2.AddContent(41, Resource.WhatYouGetLine3);
        }
        ));
        __builder.CloseComponent();
        // Two closes in a row: the first ends the indented list div, the second ends the first
        // block's outer div. Every OpenElement needs a matching CloseElement, or the following
        // content ends up nested in the wrong place.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(42, "\r\n");
        // Second block, using the same column layout but with a larger top margin to separate it
        // from the first.
        __builder.OpenElement(43, "div");
        __builder.AddAttribute(44, "class", "d-flex flex-column gap-4 mt-8");
        __builder.OpenComponent<BrirobexText>(45);
        // Title with the same Title size and Bold weight as the first block's heading.
        __builder.AddComponentParameter(46, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Title));
        __builder.AddComponentParameter(47, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Bold));
        __builder.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.AddContent(49, Resource.WhatWillThisDoForYou);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(50, "\r\n    ");
        // Two plain body paragraphs, without icons or the row class, come before the second list.
        __builder.OpenComponent<BrirobexText>(51);
        __builder.AddComponentParameter(52, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(53, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddAttribute(54, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.AddContent(55, Resource.IfYouTurnOnRecordingParagraph);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(56, "\r\n    ");
        __builder.OpenComponent<BrirobexText>(57);
        __builder.AddComponentParameter(58, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(59, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddAttribute(60, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.AddContent(61, Resource.ThisIncludesColon);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(62, "\r\n    ");
        // Second indented list, built in the same way as the first.
        __builder.OpenElement(63, "div");
        __builder.AddAttribute(64, "class", "d-flex flex-column gap-4 px-4");
        __builder.OpenComponent<BrirobexText>(65);
        __builder.AddComponentParameter(66, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(67, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(68, "Class", "d-flex gap-2");
        __builder.AddAttribute(69, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<MudBlazor.MudIcon>(70);
            __builder2.AddComponentParameter(71, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("icon-check-circle"));
            __builder2.AddComponentParameter(72, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(73, "\r\n            ");
            __builder2.AddContent(74, Resource.HighRiskBiosecurityMovementRecords);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(75, "\r\n        ");
        __builder.OpenComponent<BrirobexText>(76);
        __builder.AddComponentParameter(77, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(78, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(79, "Class", "d-flex gap-2");
        __builder.AddAttribute(80, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<MudBlazor.MudIcon>(81);
            __builder2.AddComponentParameter(82, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("icon-check-circle"));
            __builder2.AddComponentParameter(83, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(84, "\r\n            ");
            __builder2.AddContent(85, Resource.AnonymisedVisitorLogs);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(86, "\r\n        ");
        __builder.OpenComponent<BrirobexText>(87);
        __builder.AddComponentParameter(88, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Body));
        __builder.AddComponentParameter(89, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(90, "Class", "d-flex gap-2");
        __builder.AddAttribute(91, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<MudBlazor.MudIcon>(92);
            __builder2.AddComponentParameter(93, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("icon-check-circle"));
            __builder2.AddComponentParameter(94, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(95, "\r\n            ");
            __builder2.AddContent(96, Resource.TheDetailsOfYourNominatedContactPerson);
        }
        ));
        __builder.CloseComponent();
        // Ends only the list div, so the subtitle paragraph that follows stays inside the second
        // block.
        __builder.CloseElement();
        __builder.AddMarkupContent(97, "\r\n    ");
        // The closing paragraph uses Subtitle size to stand apart from the body text above, while
        // keeping the row class the list items use.
        __builder.OpenComponent<BrirobexText>(98);
        __builder.AddComponentParameter(99, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontSize>(FontSize.Subtitle));
        __builder.AddComponentParameter(100, "Weight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FontWeight>(FontWeight.Regular));
        __builder.AddComponentParameter(101, "Class", "d-flex gap-2");
        __builder.AddAttribute(102, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.AddContent(103, Resource.InTheEventOfABiosecurityConcernParagraph);
        }
        ));
        __builder.CloseComponent();
        // Closes the second block's outer div, balancing its OpenElement and ending the tree.
        __builder.CloseElement();
    }
}
