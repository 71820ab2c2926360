/*
 * Edits a Markdown value through a TinyMCE HTML editor. An incoming Value is converted to HTML
 * once per change and fed to the editor. Editor changes are debounced, converted back to Markdown
 * and reported through ValueChanged. Edits write the backing field directly, so when the parent
 * binds the same Markdown back, the setter's equality check skips the conversion and the editor
 * keeps its own HTML.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Utils.Markdown;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyMCE.Blazor;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class OpMarkdownEditor : ComponentBase
    {
        /// <summary>
        /// Milliseconds an editor change must remain the latest one before it is reported.
        /// </summary>
        private const int DebounceInterval = 200;

        /// <summary>
        /// HTML last given to or received from the editor; the debounce compares against it to tell
        /// whether a newer edit has arrived.
        /// </summary>
        private string _htmlValue;
        private string _value;

        [Parameter]
        public string Value
        {
            get => _value;
            set
            {
                if (value == _value)
                {
                    return;
                }

                _value = value;
                _htmlValue = MarkdownUtils.ToHtml(_value);
            }
        }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Placeholder { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public int Height { get; set; } = 500;

        [Parameter]
        public int MaxLength { get; set; }

        /// <summary>
        /// Builds a new dictionary on each access, so every render passes a fresh configuration
        /// that reflects the current Height.
        /// </summary>
        private Dictionary<string, object> Conf => new()
        {
            { "height", Height },
            { "plugins", "lists" },
            { "toolbar", "bold italic underline strikethrough | bullist numlist" },
            { "statusbar", false },
            { "promotion", false },
            { "menubar", false },
            { "skin_url", "/_content/Brirobex.WebBlazor.Components/css/op-tinymce-skin" },
            { "icons_url", "/_content/Brirobex.WebBlazor.Components/js/op-tinymce-icons.js" },
            { "icons", "op-tinymce-icons" }
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Editor>(0);
            builder.AddComponentParameter(1, "Conf", Conf);
            builder.AddComponentParameter(2, "ScriptSrc", "_content/Brirobex.WebBlazor.Components/lib/tinymce/tinymce.min.js");
            builder.AddComponentParameter(3, "Value", _htmlValue);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, HtmlValueChanged));
            builder.AddComponentParameter(5, "Disable", Disabled);
            builder.AddComponentParameter(6, "data-mce-placeholder", Placeholder);
            builder.CloseComponent();
        }

        // This means we don't fire an event again for an update that we've just done ourselves.
        // Unless someone types insanely fast then this should suffice.
        private async Task HtmlValueChanged(string newValue)
        {
            _htmlValue = newValue;

            await Task.Delay(DebounceInterval);

            // If another change arrived during the wait, it has already replaced _htmlValue. For
            // example, with "a" then "ab" inside 200 ms, the "a" call finds "ab" and returns, and
            // only "ab" is converted and reported.
            if (newValue != _htmlValue)
            {
                return;
            }

            // Assigning the field rather than Value avoids recomputing _htmlValue from the
            // converted Markdown.
            _value = MarkdownUtils.FromHtml(newValue);

            await ValueChanged.InvokeAsync(_value);
        }
    }
}
