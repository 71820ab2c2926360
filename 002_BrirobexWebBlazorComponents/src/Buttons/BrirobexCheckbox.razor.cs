/*
 * Renders a checkbox made of a container div, a native checkbox input, a styled box that shows an
 * icon when checked, and an optional label area. The component never stores the checked state.
 * Checked comes from the parent, and every change (container click, input change or Enter key) is
 * reported only through CheckedChanged, so the display updates only when the parent passes the new
 * value back. Disabled blocks the click and Enter paths and is rendered as the input's disabled
 * attribute.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons
{
    public class BrirobexCheckbox : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", DerivedClass);
            builder.AddAttribute(2, "style", Style);
            // A click anywhere in the container, label included, goes through ToggleChecked.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleChecked));
            // When StopPropagation is set, the container's click does not bubble to parent
            // elements.
            builder.AddEventStopPropagationAttribute(4, "onclick", StopPropagation);

            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "class", "brirobex-checkbox-input");
            builder.AddAttribute(7, "type", "checkbox");
            builder.AddAttribute(8, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            // The flag is rendered as an attribute value, so what OnKeyDown sets takes effect once
            // the component re-renders.
            builder.AddEventPreventDefaultAttribute(9, "onkeydown", _keypressPreventDefault);
            builder.AddEventStopPropagationAttribute(10, "onkeydown", _keypressPreventDefault);
            builder.AddAttribute(11, "disabled", Disabled);
            // Unmatched attributes land on the input after the fixed attributes but before checked
            // and onchange.
            builder.AddMultipleAttributes(12, UserAttributes);
            builder.AddAttribute(13, "checked", BindConverter.FormatValue(Value));
            // This is the manual bind pattern. Writing Value raises CheckedChanged instead of
            // storing anything, and SetUpdatesAttributeName marks "checked" as the attribute the
            // browser changes itself.
            builder.AddAttribute(14, "onchange", EventCallback.Factory.CreateBinder(this, newValue => Value = newValue, Value));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", $"brirobex-checkbox {CheckedClass} {SizeClass} {CircularClass}");
            // The icon is drawn only when Checked is true. CheckedIcon defaults to "icon-check".
            if (Checked)
            {
                builder.OpenComponent<MudBlazor.MudIcon>(17);
                builder.AddComponentParameter(18, "Icon", CheckedIcon);
                builder.AddComponentParameter(19, "Class", "checkbox-icon");
                builder.CloseComponent();
            }
            builder.CloseElement();

            if (HasContent)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "brirobex-checkbox-label");
                // Label and Hint are used only when ChildContent is null; custom child content
                // replaces both.
                if (ChildContent == null)
                {
                    builder.OpenComponent<BrirobexText>(22);
                    builder.AddComponentParameter(23, "Size", LabelFontSize);
                    // Passed as a nullable FontColor so the parameter type matches what
                    // BrirobexText expects.
                    builder.AddComponentParameter(24, "Color", (FontColor?)default(FontColor));
                    builder.AddComponentParameter(25, "Style", "overflow-wrap: anywhere;");
                    builder.AddAttribute(26, "ChildContent", (RenderFragment)(content => content.AddContent(27, Label)));
                    builder.CloseComponent();

                    // The hint appears only in label mode and only when it is not blank. It is
                    // drawn in the tertiary colour.
                    if (!string.IsNullOrWhiteSpace(Hint))
                    {
                        builder.OpenComponent<BrirobexText>(28);
                        builder.AddComponentParameter(29, "Color", (FontColor?)FontColor.Tertiary);
                        builder.AddComponentParameter(30, "Size", HintFontSize);
                        builder.AddComponentParameter(31, "Style", "overflow-wrap: anywhere;");
                        builder.AddAttribute(32, "ChildContent", (RenderFragment)(content => content.AddContent(33, Hint)));
                        builder.CloseComponent();
                    }
                }
                else
                {
                    builder.AddContent(34, ChildContent);
                }
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        [Parameter]
        public bool Checked { get; set; }

        [Parameter]
        public EventCallback<bool> CheckedChanged { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Hint { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string CheckedIcon { get; set; } = "icon-check";

        /// <summary>
        /// Sets the size of the checkbox.
        /// </summary>
        [Parameter]
        public CheckboxSize Size { get; set; }

        [Parameter]
        public FontSize HintFontSize { get; set; } = FontSize.XsMedium;

        [Parameter]
        public FontSize LabelFontSize { get; set; } = FontSize.XsMedium;

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public bool Disabled { get; set; }
        
        [Parameter]
        public bool StopPropagation { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; }

        [Parameter]
        public bool Circular { get; set; }
        
        /// <summary>
        /// Getter mirrors Checked, and the setter forwards to CheckedChanged without awaiting it.
        /// </summary>
        private bool Value
        {
            get => Checked;
            set => CheckedChanged.InvokeAsync(value);
        }

        private string CheckedClass => Checked ? "is-checked" : string.Empty;

        /// <summary>
        /// Any size other than Md, including the default, gives "checkbox-sm".
        /// </summary>
        private string SizeClass => Size switch
        {
            CheckboxSize.Md => "checkbox-md",
            _ => "checkbox-sm",
        };

        private string CircularClass => Circular == false ? "" : "circular";

        private string DerivedClass
        {
            get
            {
                // Conditional classes are added only when their flag is true. With Class "row",
                // FullWidth true and Label "Accept", this builds "brirobex-checkbox-container row
                // w100 has-content".
                var c = new CssBuilder("brirobex-checkbox-container");
                c = c.AddClass(Class);
                c = c.AddClass("w100", FullWidth);
                c = c.AddClass("has-content", HasContent);
                c = c.AddClass("is-disabled", Disabled);

                return c.Build();
            }
        }

        private bool HasContent => ChildContent != null || !string.IsNullOrWhiteSpace(Label);

        /// <summary>
        /// Provide a flag for OnKeyDown to set when a prevent should be called
        /// </summary>
        private bool _keypressPreventDefault;

        /// <summary>
        /// Toggle when checkbox is clicked in markup. Use method because of parameter stopPropagation.
        /// </summary>
        private void ToggleChecked()
        {
            // Sends the negation of the current Checked. Checked itself is left unchanged until
            // the parent rebinds it.
            if (Disabled) return;

            CheckedChanged.InvokeAsync(!Checked);
        }

        private void OnKeyDown(KeyboardEventArgs e)
        {
            // The flag is reset on every keydown, so only the latest non-disabled Enter press
            // leaves it set.
            _keypressPreventDefault = false;

            if (Disabled) return;
            // ignore keys other than Enter
            if (e.Code != "Enter") return;

            // toggle the checkbox
            ToggleChecked();

            // prevent default(event propagation)
            _keypressPreventDefault = true;
        }
    }
}
