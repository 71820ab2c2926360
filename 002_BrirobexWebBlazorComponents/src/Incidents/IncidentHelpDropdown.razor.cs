/*
 * Renders a help button that opens a dropdown of external help links. The outer div holds a
 * SimpleDropdown whose IsOpen is bound both ways to _dropdownOpen: the dropdown reports its own
 * open or close through IsOpenChanged, and the activator button's click sets the field to true.
 * The Content fragment shows a heading and an info line, then one anchor per HelpItems entry, each
 * opening in a new tab, with a separator between neighbouring links. All fixed text comes from the
 * Resource strings.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Incidents
{
    public class IncidentHelpDropdown : ComponentBase
    {
        /// <summary>
        /// The only open state of the dropdown. Each render reads it as IsOpen, and it is written
        /// by the IsOpenChanged callback and by Clicked.
        /// </summary>
        private bool _dropdownOpen;

        /// <summary>
        /// One link entry: Name becomes the visible link text and Url becomes the anchor's href,
        /// unchanged.
        /// </summary>
        private class HelpItem
        {
            public string Name { get; set; }
            public string Url { get; set; }

            public HelpItem(string name, string url)
            {
                Name = name;
                Url = url;
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, so every pass of the link loop reuses numbers
        /// 36 to 48. Blazor then matches repeated links by position when it diffs renders.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // This scope attribute is repeated on every element so the component's isolated CSS
            // selectors can match them. A changed or missing value would leave that element
            // unstyled.
            __builder.AddAttribute(1, "b-snfgsb2d8u");
            __builder.OpenComponent<Brirobex.WebBlazor.Components.Dropdowns.SimpleDropdown>(2);
            // The dropdown grows from its top-right corner, so its right edge stays aligned under
            // the activator button.
            __builder.AddComponentParameter(3, "TransformOrigin", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebBlazor.Components.Enums.DropdownTransformOrigin>(Brirobex.WebBlazor.Components.Enums.DropdownTransformOrigin.TopRight));
            __builder.AddComponentParameter(4, "IsOpen", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(_dropdownOpen));
            // The callback copies the dropdown's new state into _dropdownOpen. Because the
            // EventCallback receiver is this component, it re-renders afterwards and passes the
            // same value back as IsOpen, keeping the two in step.
            __builder.AddComponentParameter(5, "IsOpenChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>((object)this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<bool>((object)this, new System.Action<bool>((bool __value) => { _dropdownOpen = __value; return; }), _dropdownOpen))));
            // The Activator fragment is the button that the dropdown attaches to; the Content
            // fragment further down is the panel it opens.
            __builder.AddAttribute(6, "Activator", (System.MulticastDelegate)new Microsoft.AspNetCore.Components.RenderFragment((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) =>
            {
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Buttons.BrirobexButton>(7);
                __builder2.AddComponentParameter(8, "IconSize", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<Brirobex.WebBlazor.Components.Enums.ButtonSize>>(new global::System.Nullable<Brirobex.WebBlazor.Components.Enums.ButtonSize>(Brirobex.WebBlazor.Components.Enums.ButtonSize.Md)));
                __builder2.AddComponentParameter(9, "Type", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebBlazor.Components.Enums.ButtonType>(Brirobex.WebBlazor.Components.Enums.ButtonType.TertiaryText));
                // Clicks go to Clicked. With this component as the receiver, Blazor re-renders
                // after the handler runs, and that render is what passes IsOpen = true down to the
                // dropdown.
                __builder2.AddComponentParameter(10, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, new global::System.Action(Clicked))));
                __builder2.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) =>
                {
                    __builder3.AddContent(12, global::Brirobex.WebBlazor.Components.Resources.Resource.Help);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // The panel body: a heading block with title and hint, then a column holding the
            // links.
            __builder.AddAttribute(13, "Content", (System.MulticastDelegate)new Microsoft.AspNetCore.Components.RenderFragment((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) =>
            {
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "d-flex flex-column gap-7 pa-6 incident-help-dropdown");
                __builder2.AddAttribute(16, "b-snfgsb2d8u");
                __builder2.OpenElement(17, "div");
                __builder2.AddAttribute(18, "class", "d-flex flex-column");
                __builder2.AddAttribute(19, "b-snfgsb2d8u");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(20);
                __builder2.AddComponentParameter(21, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.Body1));
                __builder2.AddComponentParameter(22, "Weight", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebShared.Enums.FontWeight>(global::Brirobex.WebShared.Enums.FontWeight.SemiBold));
                __builder2.AddComponentParameter(23, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<Brirobex.WebShared.Enums.FontColor>>(new global::System.Nullable<Brirobex.WebShared.Enums.FontColor>(global::Brirobex.WebShared.Enums.FontColor.TextPrimary)));
                __builder2.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) =>
                {
                    __builder3.AddContent(25, global::Brirobex.WebBlazor.Components.Resources.Resource.HelpfulLinks);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(26, "\r\n                    ");
                __builder2.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(27);
                __builder2.AddComponentParameter(28, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebShared.Enums.FontSize>(global::Brirobex.WebShared.Enums.FontSize.Caption1));
                __builder2.AddComponentParameter(29, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<Brirobex.WebShared.Enums.FontColor>>(new global::System.Nullable<Brirobex.WebShared.Enums.FontColor>(global::Brirobex.WebShared.Enums.FontColor.TextSecondary)));
                __builder2.AddAttribute(30, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) =>
                {
                    __builder3.AddContent(31, global::Brirobex.WebBlazor.Components.Resources.Resource.HelpfulLinksInfo);
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(32, "\r\n                ");
                __builder2.OpenElement(33, "div");
                __builder2.AddAttribute(34, "class", "d-flex flex-column gap-3");
                __builder2.AddAttribute(35, "b-snfgsb2d8u");
                // HelpItems starts as an empty list, so this loop renders no links until items
                // are added to it.
                for (int i = 0; i < HelpItems.Count; i++)
                {
                    var helpItem = HelpItems[i];

                    __builder2.OpenElement(36, "a");
                    __builder2.AddAttribute(37, "class", "link");
                    __builder2.AddAttribute(38, "href", helpItem.Url);
                    __builder2.AddAttribute(39, "target", "_blank");
                    __builder2.AddAttribute(40, "b-snfgsb2d8u");
                    __builder2.OpenElement(41, "div");
                    __builder2.AddAttribute(42, "class", "d-flex justify-space-between");
                    __builder2.AddAttribute(43, "b-snfgsb2d8u");
                    __builder2.AddContent(44, helpItem.Name);
                    __builder2.OpenElement(45, "div");
                    __builder2.AddAttribute(46, "class", "icon-link-external-01");
                    __builder2.AddAttribute(47, "b-snfgsb2d8u");
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();

                    // Adds a separator after every link except the last. With three items, indexes
                    // 0 and 1 get an hr and index 2 does not; a single item gets none.
                    if (i != HelpItems.Count - 1)
                    {
                        __builder2.AddMarkupContent(48, "<hr class=\"separator\" b-snfgsb2d8u>");
                    }
                }
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        /// <summary>
        /// Read by the link loop; starts empty.
        /// </summary>
        private List<HelpItem> HelpItems { get; set; } = new List<HelpItem>();

        /// <summary>
        /// Only opens the dropdown. In this class the IsOpenChanged callback is the only other
        /// writer of _dropdownOpen, so any closing comes from the dropdown itself.
        /// </summary>
        private void Clicked()
        {
            _dropdownOpen = true;
        }
    }
}
