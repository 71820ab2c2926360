/*
 * Builds the HTML string for a map popup that describes one location of interest. Create opens a
 * column container and adds a header with a colour swatch, the name and an edit/delete menu. It
 * then appends label/value rows for the type and, when present, the reference, size and notes.
 * Every helper writes into the one shared HtmlBuilder, so each OpenElement must be matched by a
 * CloseElement in nesting order; the extra braces only mirror that nesting. Displayed text and the
 * colour pass through ToSafeString, which HTML-encodes them before they enter the markup.
 */
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Utils;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.LocationsOfInterest
{
    internal static class LocationOfInterestMapPopup
    {
        /// <summary>
        /// The two callback names are not rendered as text; they are written into the click
        /// handlers of the menu's Edit and Delete buttons.
        /// </summary>
        public static string Create(LocationOfInterestModel model, string editCallbackName, string deleteCallbackName)
        {
            var builder = new HtmlBuilder();

            builder.OpenElement("div", ("class", "d-flex flex-column gap-4"));
            {
                AddHeader(builder, model, editCallbackName, deleteCallbackName);

                AddLocationInfo(builder, "Type", model.Type.GetLocalizedDescription());

                if (!string.IsNullOrWhiteSpace(model.Reference))
                {
                    AddLocationInfo(builder, "Reference", model.Reference);
                }

                if (model.HasSize)
                {
                    // Area is preferred: if both display strings are set, only the area is shown,
                    // and the length appears only when the area is null.
                    AddLocationInfo(builder, "Size", model.AreaDisplayString ?? model.LengthDisplayString);
                }

                if (!string.IsNullOrWhiteSpace(model.Notes))
                {
                    AddLocationInfo(builder, "Notes", model.Notes);
                }
            }
            builder.CloseElement();

            return builder.Build();
        }

        private static void AddHeader(HtmlBuilder builder, LocationOfInterestModel model, string editCallbackName, string deleteCallbackName)
        {
            builder.OpenElement("div", ("class", "d-flex align-start justify-space-between gap-3"));
            {
                builder.OpenElement("div", ("class", "d-flex align-start gap-3"));
                {
                    // A 30px box with a 15px radius (half its width) renders as a circle, and
                    // min-width stops the flex row from squeezing it.
                    builder.OpenElement("div", ("style", $"height: 30px;width: 30px;min-width: 30px;border-radius: 15px;background-color: {model.Color.ToSafeString()};")).CloseElement();

                    builder.OpenElement("h4", ("class", "font-semi-bold"), ("style", "font-size: 18px;line-height: 28px;color: var(--web-gray-900); overflow-wrap: anywhere;"))
                         .AddContent(model.Name.ToSafeString())
                         .CloseElement();
                }
                builder.CloseElement();

                builder.AddMenu(model, editCallbackName, deleteCallbackName);
            }
            builder.CloseElement();
        }

        private static void AddMenu(this HtmlBuilder builder, LocationOfInterestModel model, string editCallbackName, string deleteCallbackName)
        {
            // A fresh id per popup lets the toggle button below find its own menu even when
            // several popups exist on the page.
            var elementId = Guid.NewGuid().ToString();

            // The inline handler flips the is-open class on the menu div with the matching id, so
            // each click opens or closes it.
            builder.OpenElement("button", ("class", "map-popup-menu-toggle"), ("onclick", $"(() => document.getElementById('{elementId}').classList.toggle('is-open'))()"))
                .AddIcon("icon-dots-vertical")
                .CloseElement();

            builder.OpenElement("div", ("class", "map-popup-menu"), ("id", elementId));
            {
                // Each button's handler passes the model Id and the callback name to a
                // callCallback function that the page must provide.
                builder.AddMenuButton(Resource.Edit, "icon-edit-05", $"callCallback({model.Id},'{editCallbackName}')");
                builder.AddMenuButton(Resource.Delete, "icon-trash-01", $"callCallback({model.Id},'{deleteCallbackName}')", isDestructive: true);
            }
            builder.CloseElement();
        }

        private static HtmlBuilder AddIcon(this HtmlBuilder builder, string icon)
            => builder.OpenElement("span", ("class", $"icon {icon}")).CloseElement();

        private static void AddMenuButton(this HtmlBuilder builder, string text, string icon, string functionCall, bool isDestructive = false)
        {
            // CssBuilder adds a class only when its condition is true, e.g. "map-popup-menu-btn
            // is-destructive" for Delete and "map-popup-menu-btn" for Edit.
            var cssClass = new MudBlazor.Utilities.CssBuilder("map-popup-menu-btn")
                .AddClass("is-destructive", isDestructive)
                .Build();

            builder.OpenElement("button", ("class", cssClass), ("onClick", functionCall))
                .AddIcon(icon)
                .AddContent(text.ToSafeString())
                .CloseElement();
        }

        /// <summary>
        /// Writes one row as a muted "Name: " label followed by the bolder value, and encodes both.
        /// </summary>
        private static void AddLocationInfo(this HtmlBuilder builder, string name, string value)
        {
            builder.OpenElement("p", ("style", "font-size: 12px;line-height: 18px;"));
            {
                builder.OpenElement("span", ("class", "font-regular"), ("style", "color: var(--web-gray-600);"))
                     .AddContent($"{name.ToSafeString()}: ")
                     .CloseElement();

                builder.OpenElement("span", ("class", "font-semi-bold"), ("style", "color: var(--web-gray-700);"))
                     .AddContent(value.ToSafeString())
                     .CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// HtmlEncode turns markup characters into entities, e.g. "&lt;b&gt;" becomes
        /// "&amp;lt;b&amp;gt;", so the text shows literally.
        /// </summary>
        private static string ToSafeString(this string? value)
            => System.Web.HttpUtility.HtmlEncode(value);
    }
}
