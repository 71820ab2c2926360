/*
 * Code-behind for a popup that shows ImageDto items in a MudCarousel. It lets the user delete or
 * download the focused image and reports visibility, processing state and image-list changes to
 * the parent through binding callbacks. Once the carousel exists, the focused index is read back
 * from its selection. Focus requests made before that can be queued with
 * SetFocusImageWhileNotVisible and are applied after the next render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Images;

namespace Brirobex.WebBlazor.Components.Images;

public partial class ImageGalleryPopup
{
    [Parameter] public string Header { get; set; } = "Header";
    [Parameter] public bool IsReadOnly { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IJSRuntime Js { get; set; } = null!;

    private MudCarousel<ImageDto> _carousel = null!;
    private bool _isVisible;
    private bool _processingImage;

    [Parameter]
    public bool ProcessingImage
    {
        get => _processingImage;
        set
        {
            // The change callback fires only when the value differs, so a parent passing the same
            // value back raises nothing. The callback is not awaited.
            if (_processingImage != value)
            {
                ProcessingImageChanged.InvokeAsync(value);
                _processingImage = value;
            }
        }
    }

    private bool _setFocusImageOnNextRender;
    private int _focusImageIndexOnNextRender;
    private int _focusImageIndex;

    [Parameter]
    public int FocusImageIndex
    {
        get
        {
            // The setter only writes the field, so once the carousel exists a set value is
            // replaced on the next read unless the carousel was also moved.
            if (_carousel is not null)
                _focusImageIndex = _carousel.SelectedIndex;

            return _focusImageIndex;
        }
        set => _focusImageIndex = value;
    }

    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            if (_isVisible != value)
            {
                IsVisibleChanged.InvokeAsync(value);
                _isVisible = value;
            }
        }
    }

    [Parameter] public int MaxImageSize { get; set; }
    [Parameter] public int MaxImages { get; set; }
    private IList<ImageDto> _images = new List<ImageDto>();

    [Parameter]
    public IList<ImageDto> Images
    {
        get => _images;
        set
        {
            _images = value;
            // Each newly assigned list focuses its last image. An empty list gives -1, which
            // CurrentImageExists treats as no image.
            SetFocusImage(_images.Count - 1);
        }
    }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public EventCallback<bool> ProcessingImageChanged { get; set; }
    [Parameter] public EventCallback ImagesChanged { get; set; }

    private bool CurrentImageExists => FocusImageIndex >= 0 && FocusImageIndex < Images.Count && !string.IsNullOrWhiteSpace(Images[FocusImageIndex]?.Uri);

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // This is deferred to after rendering because _carousel is only assigned by the component
        // reference once the carousel has been rendered.
        if (_setFocusImageOnNextRender)
        {
            SetFocusImage(_focusImageIndexOnNextRender);
            _setFocusImageOnNextRender = false;
        }
    }

    public void SetFocusImageWhileNotVisible(int imageIndex)
    {
        _focusImageIndexOnNextRender = imageIndex;
        _setFocusImageOnNextRender = true;
    }

    public void SetFocusImage(int imageIndex)
    {
        FocusImageIndex = imageIndex;
        _carousel?.MoveTo(imageIndex);
        // Callers may run outside the renderer's context, so the re-render goes through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    private void Close()
    {
        IsVisible = false;
    }

    private void DeleteFocusImage()
    {
        DeleteImage(FocusImageIndex);
    }

    private void DeleteImage(int imageIndex)
    {
        if (imageIndex >= 0 && imageIndex < Images.Count)
        {
            Images.RemoveAt(imageIndex);
            var numImages = Images.Count;

            if (numImages == 0)
                Close();
            else if (imageIndex <= FocusImageIndex && FocusImageIndex > numImages - 1)
                SetFocusImage(FocusImageIndex - 1);
            else
                RefreshCarousel();
        }

        InvokeAsync(StateHasChanged);
        ImagesChanged.InvokeAsync();
    }

    private void RefreshCarousel()
    {
        if (_carousel is null)
            return;

        var index = FocusImageIndex;
        // Stepping forward and then back to the saved index makes the carousel redisplay the
        // current position after the list changed under it.
        _carousel.Next();
        _carousel.MoveTo(index);
    }

    private async Task DownloadImage()
    {
        // The saved file is named after Header with a .jpg extension.
        if (FocusImageIndex < Images.Count)
        {
            var fileDownloader = await DownloadFileWrapper.CreateInstance(Js);
            await fileDownloader.DownloadImageAs(Header + ".jpg", Images[FocusImageIndex]);
        }
    }
}
