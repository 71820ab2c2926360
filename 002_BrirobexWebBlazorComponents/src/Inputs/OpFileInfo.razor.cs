/*
 * Renders a clickable card for one file, showing an icon picked by file-type group, the name split
 * into base and extension, a readable size, an optional delete button, and either the error text
 * or a download prompt. Clicking the card downloads the file through a JS interop wrapper that
 * OnInitializedAsync creates. Until that wrapper exists, HasInitialized is false, which keeps
 * CanDownload false so clicks do nothing. Setting HasInitialized re-renders the card, so the
 * download prompt appears once the wrapper is ready.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Microsoft.JSInterop;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class OpFileInfo : ComponentBase
    {
        /// <summary>
        /// Created asynchronously in OnInitializedAsync and null before that, which is why Download
        /// checks CanDownload, and through it HasInitialized, before using it.
        /// </summary>
        private DownloadFileWrapper _downloadFile;
        private bool _hasInitialized;

        [Parameter] public FileModel File { get; set; }
        [Parameter] public EventCallback<FileModel> OnClick { get; set; }
        [Parameter] public EventCallback<FileModel> OnDeleteClick { get; set; }
        [Parameter] public string ErrorText { get; set; }
        [Parameter] public bool Loading { get; set; }
        [Parameter] public bool HideDownloadButton { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// Any non-blank ErrorText marks the card invalid, which changes the CSS class, the icon
        /// colour and the delete-button style, and shows the error in place of the download prompt.
        /// </summary>
        private bool IsInvalid => !string.IsNullOrWhiteSpace(ErrorText);

        /// <summary>
        /// Downloading needs four things: the button is not hidden, there is no error, the file is
        /// either local or has a non-blank URL, and the interop wrapper is ready.
        /// </summary>
        private bool CanDownload => !HideDownloadButton && !IsInvalid && (File.IsLocalFile || !string.IsNullOrWhiteSpace(File.Url)) && HasInitialized;

        /// <summary>
        /// When the card is valid the conditional adds null, so the class ends up as the base name
        /// followed by a trailing space.
        /// </summary>
        private string CombinedClass => "op-file-info " + (IsInvalid ? "is-invalid" : null);

        private bool HasInitialized
        {
            get => _hasInitialized;
            // The setter schedules the re-render through InvokeAsync, so it also works when set
            // from an async continuation.
            set
            {
                _hasInitialized = value;
                InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// Takes the text before the first case-insensitive match of the extension, so "Report.PDF"
        /// gives "Report". For "README" the extension is ".README", IndexOf returns -1, Math.Max
        /// turns that into 0, and the name comes out empty.
        /// </summary>
        private string FileName => File.Name.Substring(0, Math.Max(0, File.Name.IndexOf(FileExtension, StringComparison.InvariantCultureIgnoreCase)));
        /// <summary>
        /// Takes the last dot-separated segment and adds a leading dot, so "backup.tar.gz" gives
        /// ".gz".
        /// </summary>
        private string FileExtension => "." + File.Name.Split('.').LastOrDefault();
        /// <summary>
        /// Checks File.Path against the groups in the order image, audio, video, archive, document;
        /// the first match wins, and the upload-cloud icon is the fallback.
        /// </summary>
        private string FileGroupIcon()
        {
            if (FileUtils.IsFileType(File.Path, FileTypeGroup.Image.GetFileTypes().ToArray())) return "icon-image-01";
            if (FileUtils.IsFileType(File.Path, FileTypeGroup.Audio.GetFileTypes().ToArray())) return "icon-volume-max";
            if (FileUtils.IsFileType(File.Path, FileTypeGroup.Video.GetFileTypes().ToArray())) return "icon-film-02";
            if (FileUtils.IsFileType(File.Path, FileTypeGroup.Archive.GetFileTypes().ToArray())) return "icon-folder";
            if (FileUtils.IsFileType(File.Path, FileTypeGroup.Document.GetFileTypes().ToArray())) return "icon-file-04";
            return "icon-upload-cloud-02";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CombinedClass);
            // The whole card is wired to Download, which returns at once while CanDownload is
            // false.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Download));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "op-file-info-icon");
            builder.OpenComponent<FeatureIcon>(5);
            builder.AddComponentParameter(6, "Icon", FileGroupIcon());
            builder.AddComponentParameter(7, "Color", IsInvalid ? IconColor.Error : IconColor.Primary);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "op-file-info-body");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "op-file-info-header");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "op-file-info-info");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "op-file-info-filename-container");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "op-file-info-filename-text");
            builder.OpenElement(18, "span");
            builder.AddContent(19, FileName);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "op-file-info-filename-ext");
            builder.OpenElement(22, "span");
            builder.AddContent(23, FileExtension);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(24, "p");
            builder.AddAttribute(25, "class", "op-file-info-size");
            builder.AddContent(26, FileUtils.BytesToString(File.Size));
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "op-file-info-action");
            // Stops clicks in the action area from bubbling up to the card, so pressing delete
            // does not also start a download.
            builder.AddEventStopPropagationAttribute(47, "onclick", true);
            // The delete button is rendered only when the parent supplied a handler.
            if (OnDeleteClick.HasDelegate)
            {
                builder.OpenComponent<BrirobexIconButton>(29);
                builder.AddComponentParameter(30, "Icon", "icon-trash-01");
                builder.AddComponentParameter(31, "Type", IsInvalid ? ButtonType.LinkDestructive : ButtonType.LinkGray);
                builder.AddComponentParameter(32, "Size", ButtonSize.Sm);
                // Hands the current File to the parent; removing it is left to the parent.
                builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create(this, () => OnDeleteClick.InvokeAsync(File)));
                builder.AddComponentParameter(34, "Style", "margin: -8px -8px 0 0;");
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "op-file-info-content");
            // An error takes precedence over the download prompt, and when the card is valid but
            // cannot download, the content area stays empty.
            if (IsInvalid)
            {
                builder.OpenElement(37, "p");
                builder.AddContent(38, ErrorText);
                builder.CloseElement();
            }
            else if (CanDownload)
            {
                builder.OpenElement(39, "p");
                builder.AddAttribute(40, "class", "op-file-info-download");
                builder.OpenElement(41, "span");
                builder.AddAttribute(42, "class", "icon-download-01 op-file-info-download-icon");
                builder.CloseElement();
                builder.OpenElement(43, "span");
                builder.AddContent(44, Resource.Download);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // The loading text is added after the content area and does not replace the error or
            // the prompt.
            if (Loading)
            {
                builder.OpenElement(45, "p");
                builder.AddContent(46, "Loading");
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The first render can happen before this await finishes, and at that point no
            // download prompt is shown.
            _downloadFile = await DownloadFileWrapper.CreateInstance(JsRuntime);
            HasInitialized = true;
        }

        private async Task Download()
        {
            // The click handler is always attached, so the same conditions are checked again here.
            if (!CanDownload) return;

            // A local file is sent as bytes under File.Name, and a remote file is fetched from its
            // URL under the same name.
            if (File.IsLocalFile) await _downloadFile.DownloadAs(File.Name, File.GetBytes());
            else if (!string.IsNullOrWhiteSpace(File.Url)) await _downloadFile.DownloadFromUrl(File.Name, File.Url);
        }
    }
}
