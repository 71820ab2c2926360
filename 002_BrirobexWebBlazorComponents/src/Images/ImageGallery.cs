/*
 * Renders an image gallery as a Blazor component built directly on the render tree: an optional
 * header with a count and an upload control, a row of thumbnails, and a popup for viewing images
 * full screen. The Images list is handed by reference to the upload control and the popup, so
 * additions and removals made on it are seen by all three. Local fields hold popup visibility, the
 * focused index and an upload-in-progress flag. Children write these back through change
 * callbacks. After any change to the list, the gallery re-renders itself and then raises
 * ImagesChanged so the parent can react.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Portable.Dtos.Images;

namespace Brirobex.WebBlazor.Components.Images
{
    public class ImageGallery : ComponentBase
    {
        [Parameter]
        public string ThumbnailClass { get; set; }

        [Parameter]
        public bool IsReadOnly { get; set; }

        [Parameter]
        public int MaxImageSize { get; set; }

        [Parameter]
        public int MaxImages { get; set; }

        [Parameter]
        public IList<ImageDto> Images { get; set; }

        [Parameter]
        public string Header { get; set; }

        [Parameter]
        public string PopupHeader { get; set; }

        [Parameter]
        public EventCallback ImagesChanged { get; set; }

        [Parameter]
        public bool Disabled { get; set; }


        /// <summary>
        /// Filled by the component reference capture in RenderPopup, so it is only set once the
        /// popup has been rendered.
        /// </summary>
        private ImageGalleryPopup _popup;

        private bool _popupVisible;
        /// <summary>
        /// Passed to the popup as FocusImageIndex; it is updated only when a thumbnail is clicked.
        /// </summary>
        private int _focusImageIndex;

        /// <summary>
        /// Shared by the upload control and the popup through their ProcessingImageChanged
        /// callbacks; while true, a skeleton placeholder follows the thumbnails.
        /// </summary>
        private bool _processingImage;


        /// <summary>
        /// In read-only mode the header, and with it the upload control, is left out entirely;
        /// thumbnails and the popup are always rendered.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if(!IsReadOnly)
            {
                RenderHeader(builder);
            }

            RenderThumbnails(builder);
            RenderPopup(builder);
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-space-between");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "header-text-container");

            builder.OpenComponent<MudText>(6);
            builder.AddAttribute(7, "Typo", Typo.body1);
            builder.AddAttribute(8, "class", "grey-thin-text");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, Header)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(12);
            builder.AddAttribute(13, "Typo", Typo.body2);
            builder.AddAttribute(14, "class", "ml-2 mr-6 grey-thin-text");
            // Shows how full the gallery is, for example 2 images with MaxImages 5 gives "2/5".
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, $"{Images.Count}/{MaxImages}")));
            builder.CloseComponent();

            builder.CloseElement();

            // Gets the same Images instance, not a copy. OnImageUploaded below reads nothing from
            // the uploaded ImageDto and only re-renders and notifies.
            builder.OpenComponent<UploadImage>(18);
            builder.AddAttribute(19, "MaxImageSize", MaxImageSize);
            builder.AddAttribute(20, "MaxImages", MaxImages);
            builder.AddAttribute(21, "Images", Images);
            builder.AddAttribute(22, "ButtonSize", Enums.ButtonSize.Sm);
            builder.AddAttribute(23, "Class", "small-upload-image");
            builder.AddAttribute(24, "OnImageUploaded", EventCallback.Factory.Create<ImageDto>(this, OnImageUploaded));
            builder.AddAttribute(25, "Disabled", Disabled);
            builder.AddAttribute(26, "ProcessingImage", _processingImage);
            builder.AddAttribute(27, "ProcessingImageChanged", EventCallback.Factory.Create<bool>(this, value => { _processingImage = value; }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void RenderThumbnails(RenderTreeBuilder builder)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "d-flex flex-wrap gap-3 mt-4");

            // Sequence numbers repeat on every iteration, so Blazor diffs thumbnails by position
            // in the list.
            for(int imageIndex = 0; imageIndex < Images.Count; imageIndex++)
            {
                string imageSource = Images[imageIndex].Uri;
                // The for-loop variable is shared by every closure created in the loop, so without
                // this copy each thumbnail's lambdas would see its final value. With 3 images,
                // every click would pass 3 instead of 0, 1 or 2.
                int renderedImageIndex = imageIndex;

                // The two branches use distinct sequence numbers, and only the editable one wires
                // up a delete callback.
                if(!IsReadOnly)
                {
                    builder.OpenComponent<ImageThumbnail>(31);
                    builder.AddAttribute(32, "Class", ThumbnailClass);
                    builder.AddAttribute(33, "ImageSource", imageSource);
                    builder.AddAttribute(34, "OnImageClick", new System.Action(() => ShowImageFullScreenPopup(renderedImageIndex)));
                    builder.AddAttribute(35, "OnDeleteClick", new System.Action(() => DeleteImage(renderedImageIndex)));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<ImageThumbnail>(36);
                    builder.AddAttribute(37, "Class", ThumbnailClass);
                    builder.AddAttribute(38, "ImageSource", imageSource);
                    builder.AddAttribute(39, "OnImageClick", new System.Action(() => ShowImageFullScreenPopup(renderedImageIndex)));
                    builder.CloseComponent();
                }
            }

            if(_processingImage)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "image-skeleton-container");

                builder.OpenComponent<MudSkeleton>(43);
                builder.AddAttribute(44, "SkeletonType", SkeletonType.Rectangle);
                builder.AddAttribute(45, "Class", "image-skeleton");
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void RenderPopup(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ImageGalleryPopup>(47);
            builder.AddAttribute(48, "IsReadOnly", IsReadOnly);
            builder.AddAttribute(49, "FocusImageIndex", _focusImageIndex);
            builder.AddAttribute(50, "MaxImageSize", MaxImageSize);
            builder.AddAttribute(51, "MaxImages", MaxImages);
            builder.AddAttribute(52, "Images", Images);
            builder.AddAttribute(53, "Header", PopupHeader);
            // Wraps the parent's ImagesChanged so edits made inside the popup reach the same
            // parent handler.
            builder.AddAttribute(54, "ImagesChanged", EventCallback.Factory.Create(this, ImagesChanged));
            builder.AddAttribute(55, "IsVisible", _popupVisible);
            builder.AddAttribute(56, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _popupVisible = value; }));
            builder.AddAttribute(57, "ProcessingImage", _processingImage);
            builder.AddAttribute(58, "ProcessingImageChanged", EventCallback.Factory.Create<bool>(this, value => { _processingImage = value; }));
            // Stores the popup instance so ShowImageFullScreenPopup can call into it directly.
            builder.AddComponentReferenceCapture(59, value => { _popup = (ImageGalleryPopup)value; });
            builder.CloseComponent();
        }


        /// <summary>
        /// Thumbnails invoke this as a plain Action rather than an EventCallback, so no re-render
        /// happens automatically. The explicit InvokeAsync(StateHasChanged) pushes the new
        /// visibility and focus index to the popup on the renderer's dispatcher.
        /// </summary>
        private void ShowImageFullScreenPopup(int imageIndex)
        {
            _popupVisible = true;
            _focusImageIndex = imageIndex;

            // Sets the focus on the popup instance directly, in addition to the FocusImageIndex
            // parameter sent on the next render.
            _popup.SetFocusImageWhileNotVisible(imageIndex);

            InvokeAsync(StateHasChanged);
        }

        private void DeleteImage(int imageIndex)
        {
            // Indexes at or past the current count are ignored and raise no events, for example a
            // second delete on the last slot after the list has shrunk.
            if(imageIndex < Images.Count)
            {
                // Removes from the shared list in place, so the upload control and the popup see
                // the removal without receiving a new list.
                Images.RemoveAt(imageIndex);

                InvokeAsync(StateHasChanged);
                // Not awaited; the parent is notified after the local re-render has been queued.
                ImagesChanged.InvokeAsync();
            }
        }

        private void OnImageUploaded()
        {
            InvokeAsync(StateHasChanged);
            ImagesChanged.InvokeAsync();
        }
    }
}
