/*
 * Shows one property rules file as a grid cell: a description heading, then the file itself. The
 * file is embedded in an iframe when its name ends in .pdf and shown as an image otherwise.
 * Pressing the image calls OpenOverlay, which stores the link and sets _isOverlayOpen. The next
 * render passes both into an Overlay placed after the grid cell, where RenderOverlayImage shows
 * the larger copy.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Kiosk
{
    public class PropertyRulesFile : ComponentBase
    {
        private const string ScopeId = "b-v35zifjhc4";

        [Parameter]
        public string Description { get; set; }

        [Parameter]
        public string Link { get; set; }

        [Parameter]
        public string FileName { get; set; }

        /// <summary>
        /// Column width at the md breakpoint out of a 12-column grid; the default of 6 gives half
        /// width, while xs is fixed at full width.
        /// </summary>
        [Parameter]
        public int Size { get; set; } = 6;


        /// <summary>
        /// Passed to the Overlay's IsOpen on each render; only OpenOverlay sets it.
        /// </summary>
        private bool _isOverlayOpen;
        /// <summary>
        /// Source for the enlarged image, taken from Link when the overlay opens.
        /// </summary>
        private string _overlayImageSrc = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddComponentParameter(2, "md", Size);
            builder.AddComponentParameter(3, "Style", "overflow-wrap: break-word");
            // RenderFile and RenderOverlayImage are separate render fragments, and each numbers
            // its own sequence.
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)RenderFile);
            builder.CloseComponent();

            builder.OpenComponent<Overlay>(23);
            builder.AddComponentParameter(24, "IsOpen", _isOverlayOpen);
            builder.AddComponentParameter(25, "DarkBackground", false);
            builder.AddComponentParameter(26, "InnerStyle", "margin-top: 100px;");
            builder.AddComponentParameter(27, "ChildContent", (RenderFragment)RenderOverlayImage);
            builder.CloseComponent();
        }

        private void RenderFile(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(5);
            builder.AddComponentParameter(6, "Class", "pb-3");
            builder.AddComponentParameter(7, "Typo", Typo.h5);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, Description)));
            builder.CloseComponent();

            // The extension check ignores case, and a null FileName falls through to
            // the image branch.
            if (string.Equals(Path.GetExtension(FileName), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                // Path.GetExtension looks only after the last dot, so "rules.v2.PDF" yields ".PDF"
                // and matches, while "rules.pdf.png" goes to the image branch.
                builder.OpenElement(10, "iframe");
                builder.AddAttribute(11, "draggable", "true");
                builder.AddAttribute(12, "seamless");
                builder.AddAttribute(13, "src", Link);
                builder.AddAttribute(14, "class", "file-pdf");
                builder.AddAttribute(15, ScopeId);
                builder.CloseElement();
                // Returning here keeps the PDF branch from also rendering the clickable image.
                return;
            }

            builder.OpenElement(16, "img");
            builder.AddAttribute(17, "alt", Description);
            // The lambda reads Link when the press happens, so the overlay shows the link that was
            // current at that moment.
            builder.AddAttribute(18, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, () => OpenOverlay(Link)));
            builder.AddAttribute(19, "src", Link);
            builder.AddAttribute(20, "style", "width: 100%");
            builder.AddAttribute(21, ScopeId);
            builder.CloseElement();
        }

        private void RenderOverlayImage(RenderTreeBuilder builder)
        {
            builder.OpenElement(28, "img");
            builder.AddAttribute(29, "alt", Description);
            builder.AddAttribute(30, "src", _overlayImageSrc);
            builder.AddAttribute(31, "class", "file-image");
            builder.AddAttribute(32, ScopeId);
            builder.CloseElement();
        }

        private void OpenOverlay(string src)
        {
            // The source is stored before the flag is set, so the render that opens the overlay
            // already has the image to show.
            _overlayImageSrc = src;
            _isOverlayOpen = true;

            // Routed through InvokeAsync so the re-render runs on the renderer's dispatcher; the
            // event callback created with this component as receiver also re-renders after the
            // handler returns.
            InvokeAsync(StateHasChanged);
        }
    }
}
