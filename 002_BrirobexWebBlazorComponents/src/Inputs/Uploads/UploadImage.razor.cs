/*
 * Lets a user pick an image file, crop it, and add the result to a caller-supplied list of images.
 * UploadFiles checks the image limit, then ProcessFile checks the extension and size and stores
 * the file in _cropperFile, where it waits for cropping. DoneCrop or CancelCrop clears that file
 * again. DoneCrop reads the cropped bytes as a data URI and resizes them through JavaScript
 * interop when they are too large or not in an upload format. AddProcessedImageFromUri then
 * changes Images in place and raises OnImageUploaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Blazor.Cropper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Images;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Inputs.Uploads
{
    public partial class UploadImage
    {
        [Parameter] public string Class { get; set; }
        [Parameter] public int MaxImageSize { get; set; }
        [Parameter] public int MaxImages { get; set; }
        [Parameter] public IList<ImageDto> Images { get; set; }
        [Parameter] public EventCallback<ImageDto> OnImageUploaded { get; set; }
        [Parameter] public ButtonSize ButtonSize { get; set; } = ButtonSize.Md;
        [Parameter] public ButtonType ButtonType { get; set; } = ButtonType.Secondary;
        [Parameter] public FontWeight ButtonFontWeight { get; set; } = FontWeight.Medium;
        [Parameter] public bool ButtonFullWidth { get; set; }
        [Parameter] public string ButtonText { get; set; }
        [Parameter] public FontColor ButtonTextColor { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool LockAspectRatio { get; set; }
        [Parameter] public bool OverWriteOldest { get; set; }
        /// <summary>
        /// The setter raises ProcessingImageChanged only when the value actually changes, so a
        /// parent binding to it does not get repeated callbacks for the same value.
        /// </summary>
        [Parameter]
        public bool ProcessingImage
        {
            get => _processingImage;
            set
            {
                if (_processingImage == value)
                    return;
                _processingImage = value;
                ProcessingImageChanged.InvokeAsync(_processingImage);
            }
        }
        [Parameter] public EventCallback<bool> ProcessingImageChanged { get; set; }
        [Parameter] public string ImageFileFormat { get; set; } = "jpeg";
        [Parameter] public double AspectRatio { get; set; } = 4d / 5;

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IJSRuntime Js { get; set; }

        private const string AcceptedProcessFileExtensionsString = ".apng, .avif, .gif, .jpg, .jpeg, .jfif, .pjpeg, .pjp, .png, .webp, .bmp";
        private readonly List<string> _acceptedProcessFileExtensions = AcceptedProcessFileExtensionsString.Split(", ").ToList();
        private const string AcceptedUploadFileExtensionsString = ".png, .jpg, .jpeg";
        private readonly List<string> _acceptedUploadFileExtensions = AcceptedUploadFileExtensionsString.Split(", ").ToList();

        private readonly Guid _fileId = Guid.NewGuid();

        private Cropper _cropper;
        private IBrowserFile _cropperFile;

        private bool _showLoadingOverlay;

        private bool _processingImage;
        /// <summary>
        /// The button is disabled when adding one more image would go over the limit, as well as
        /// while an image is being processed or when the caller disables it.
        /// </summary>
        private bool ButtonDisabled => ProcessingImage || ImageCountLimitExceeded(1) || Disabled;

        /// <summary>
        /// With OverWriteOldest set, the current count is ignored because the oldest image will be
        /// replaced. For example, with MaxImages 3, 3 stored images and one pending image, 1 + 3
        /// &gt; 3 exceeds the limit; with overwriting, 1 &gt; 3 does not.
        /// </summary>
        private bool ImageCountLimitExceeded(int pendingCount = 0) => pendingCount + (OverWriteOldest ? 0 : Images.Count) > MaxImages;

        private async Task UploadFiles(InputFileChangeEventArgs e)
        {
            try
            {
                _showLoadingOverlay = true;
                await InvokeAsync(StateHasChanged);

                // This repeats the button's check for the case where a file arrives anyway. The
                // message reports the remaining slots as MaxImages - Images.Count.
                if (ImageCountLimitExceeded(1))
                {
                    Snackbar.Add(String.Format(Resource.TooManyImagesErrorMessage, MaxImages - Images.Count), Severity.Error);
                    return;
                }

                await ProcessFile(e.File);
            }
            finally
            {
                _showLoadingOverlay = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        private async Task ProcessFile(IBrowserFile file)
        {
            ProcessingImage = true;
            await InvokeAsync(StateHasChanged);

            // The extension is lower-cased so that ".JPG" matches the list. A name without an
            // extension gives an empty string, which the list does not contain.
            var extension = Path.GetExtension(file.Name).ToLowerInvariant(); // Returns eg. ".jpg" or ".jpeg"
            if (!_acceptedProcessFileExtensions.Contains(extension))
            {
                Snackbar.Add(String.Format(Resource.ImageTypeNotSupportedErrorMessage, extension), Severity.Error);
                ProcessingImage = false;
                await InvokeAsync(StateHasChanged);
                return;
            }

            // 20971520 bytes is 20 × 1024 × 1024. The message shows whole MiB by integer division,
            // so 25,000,000 bytes is reported as 23.
            if (file.Size > 20971520) //if larger than 20MB
            {
                Snackbar.Add(String.Format(Resource.ImageSizeTooLargeErrorMessage, file.Size / 1048576L, 20), Severity.Error);
                ProcessingImage = false;
                await InvokeAsync(StateHasChanged);
                return;
            }

            // Keeping the file here leaves it pending until DoneCrop or CancelCrop clears it.
            _cropperFile = file;

            ProcessingImage = false;
            await InvokeAsync(StateHasChanged);
        }
        
        private async Task CancelCrop()
        {
            _cropperFile = null;
            await InvokeAsync(StateHasChanged);
        }

        private async Task DoneCrop()
        {
            try
            {
                _showLoadingOverlay = true;
                await InvokeAsync(StateHasChanged);

                var result = await _cropper.GetCropedResult();
                // The pending file is cleared as soon as the cropped result has been taken, before
                // its bytes are read.
                _cropperFile = null;
                var fileResult = await result.GetDataAsync();
                var uri = GetPathFromBytes(fileResult, result.Format.DefaultMimeType);

                // 5242880 bytes is 5 MiB. The image is also resized when none of the result
                // format's extensions, prefixed with a dot, is .png, .jpg or .jpeg. The resize
                // fits it within MaxImageSize on both sides, without a square crop, in
                // ImageFileFormat.
                if (fileResult.Length > 5242880 || !result.Format.FileExtensions.Any(ext => _acceptedUploadFileExtensions.Contains("." + ext.ToLowerInvariant())))
                {
                    uri = await ResizeImage(uri, MaxImageSize, MaxImageSize, false);
                }

                await AddProcessedImageFromUri(uri);
            }
            finally
            {
                _showLoadingOverlay = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        private async Task AddProcessedImageFromUri(string uri)
        {
            // When the list is full, index 0 (the earliest added) is removed, so the count stays
            // at MaxImages. Images is the parent's list, so the parent sees this change.
            if(OverWriteOldest && Images.Count == MaxImages)
            {
                Images.RemoveAt(0);
            }
            var image = new ImageDto
            {
                Uri = uri
            };
            Images.Add(image);
            await OnImageUploaded.InvokeAsync(image);
        }

        /// <summary>
        /// Builds a data URI of the form "data:&lt;mime&gt;;base64,&lt;payload&gt;".
        /// </summary>
        private string GetPathFromBytes(byte[] bytes, string type)
        {
            var base64 = Convert.ToBase64String(bytes);
            
            return "data:" + type + ";base64," + base64;
        }

        private async Task<string> ResizeImage(string path, int width, int height, bool cropToSquare)
        {
            // A new wrapper is created on each call, and Init is awaited before ResizeImage.
            var imageResize = new ImageResizeWrapper(Js);
            await imageResize.Init();

            return await imageResize.ResizeImage(path, width, height, cropToSquare, ImageFileFormat);
        }
    }
}
