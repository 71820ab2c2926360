/*
 * Renders a generic card shell, either as a div or, when Href is non-blank, as an anchor. The
 * outer class list is built from the boolean flags through CssBuilder. An optional header goes
 * above a content area, which shows CardContent in preference to ChildContent. The two branches
 * produce the same structure and differ only in the tag, the href attribute and their sequence
 * numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Cards
{
    public class Card : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public RenderFragment CardContent { get; set; }

        [Parameter]
        public RenderFragment CardHeader { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public string ContentClass { get; set; }

        [Parameter]
        public string BorderStyle { get; set; } = "border: 1px solid var(--web-gray-200)";

        [Parameter]
        public string SelectedBorderStyle { get; set; } = "border: 2px solid var(--web-emerald-500)";

        [Parameter] 
        public bool HasShadow { get; set; } = true;

        [Parameter]
        public bool HasBorder { get; set; } = true;

        [Parameter]
        public bool HasContentPadding { get; set; } = true;

        [Parameter]
        public EventCallback OnClick { get; set; }

        [Parameter]
        public string Href { get; set; }

        [Parameter]
        public bool HasPadding { get; set; }

        [Parameter]
        public bool IsSelectable { get; set; }

        [Parameter]
        public bool IsSelected { get; set; }

        /// <summary>
        /// As an example, with Class "x", default flags, no OnClick and no Href, the result is
        /// "card x has-shadow card-border". Binding OnClick or giving a non-blank Href adds
        /// "is-clickable".
        /// </summary>
        private string DerivedClass
            => new CssBuilder("card")
                       .AddClass(Class)
                       .AddClass("has-shadow", HasShadow)
                       .AddClass("is-clickable", OnClick.HasDelegate || !string.IsNullOrWhiteSpace(Href))
                       .AddClass("is-selectable", IsSelectable)
                       .AddClass("card-border", HasBorder)
                       .AddClass("selected", IsSelected)
                       .AddClass("card-padding", HasPadding)
                       .Build();

        /// <summary>
        /// As an example, with ContentClass "y" and the default HasContentPadding, the result is
        /// "card-content y card-content-padding".
        /// </summary>
        private string DerivedContentClass
            => new CssBuilder("card-content")
                       .AddClass(ContentClass)
                       .AddClass("card-content-padding", HasContentPadding)
                       .Build();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A whitespace-only Href is treated as no link, which matches the Href test that
            // decides "is-clickable".
            if (string.IsNullOrWhiteSpace(Href))
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", DerivedClass);
                // A null Style is written as an empty style attribute.
                builder.AddAttribute(2, "style", Style ?? "");
                // The handler is attached even when OnClick is unbound; invoking an unbound
                // EventCallback does nothing.
                builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                builder.AddAttribute(4, "b-zenx1mdscr");

                if (CardHeader != null)
                {
                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class", "card-header");
                    builder.AddAttribute(7, "b-zenx1mdscr");
                    builder.AddContent(8, CardHeader);
                    builder.CloseElement();
                }

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", DerivedContentClass);
                builder.AddAttribute(11, "b-zenx1mdscr");
                // When both fragments are set, CardContent wins and ChildContent is ignored.
                builder.AddContent(12, CardContent ?? ChildContent);
                builder.CloseElement();

                builder.CloseElement();
            }
            else
            {
                // This branch uses its own sequence numbers, so switching Href between blank and
                // set makes the renderer replace the element rather than patch a div into an
                // anchor.
                builder.OpenElement(13, "a");
                builder.AddAttribute(14, "class", DerivedClass);
                builder.AddAttribute(15, "style", Style ?? "");
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                builder.AddAttribute(17, "href", Href);
                builder.AddAttribute(18, "b-zenx1mdscr");

                if (CardHeader != null)
                {
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "card-header");
                    builder.AddAttribute(21, "b-zenx1mdscr");
                    builder.AddContent(22, CardHeader);
                    builder.CloseElement();
                }

                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", DerivedContentClass);
                builder.AddAttribute(25, "b-zenx1mdscr");
                builder.AddContent(26, CardContent ?? ChildContent);
                builder.CloseElement();

                builder.CloseElement();
            }
        }
    }
}
