/*
 * Lets a user name a CSV of properties, mark it public and submit it for preprocessing, and
 * download one of the named files the maintenance service lists. OnInitializedAsync first creates
 * the download interop wrapper and then loads the list of names, and a skeleton is shown until
 * both finish. Choosing a file runs UploadProperties, which checks size and extension and stores
 * an accepted file in the shared PreprocessModel. The Preprocess button converts that model to a
 * DTO and sends it to the service. The Download button fetches the selected name from the service
 * and passes its bytes to the interop wrapper, and each outcome is reported through the snackbar.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Constants;
using System.IO;
using Portable.Dtos;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class PreprocessProperties : ComponentBase
    {
        [Inject]
        private IJSRuntime Js { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private ISystemMaintenanceService SystemService { get; set; }

        /// <summary>
        /// Starts true because the first render can happen before the awaited calls in
        /// OnInitializedAsync complete; that render then shows the skeleton instead of the form.
        /// </summary>
        private bool _loading = true;
        /// <summary>
        /// Starts empty and is filled once at initialization; nothing in this class reloads it
        /// after a preprocess.
        /// </summary>
        private List<string> _zipNames = new();
        /// <summary>
        /// Collects the name, public flag and chosen file from the form; Preprocess converts it to
        /// a DTO.
        /// </summary>
        private PreprocessModel _preprocessModel = new();

        /// <summary>
        /// Matched against the chosen file's extension and listed in the error message; the
        /// picker's accept filter repeats the same value as a separate literal.
        /// </summary>
        private readonly string[] _acceptedExtensions =
        [
            ".csv"
        ];

        /// <summary>
        /// Set by the select; while it is null or blank, Download stays disabled.
        /// </summary>
        private string _selectFileToDownload;

        /// <summary>
        /// Only the name enables the button; a false result from the service is reported as "Please
        /// upload file".
        /// </summary>
        private bool PreprocessDisabled => string.IsNullOrWhiteSpace(_preprocessModel.Name);

        private bool DownloadDisabled => string.IsNullOrWhiteSpace(_selectFileToDownload);

        /// <summary>
        /// Assigned before _loading is cleared, so it is set whenever the Download button can be
        /// clicked.
        /// </summary>
        private DownloadFileWrapper _downloadInterop;

        protected override async Task OnInitializedAsync()
        {
            _loading = true;
            // If either awaited call throws, _loading is never reset and the skeleton stays on
            // screen.
            _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);
            _zipNames = await SystemService.GetListOfZipNames();
            _loading = false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // While loading, only the skeleton renders, so none of the handlers below can fire
            // before initialization completes.
            if (_loading)
            {
                __builder.OpenComponent<MudSkeleton>(1);
                __builder.AddComponentParameter(2, "SkeletonType", SkeletonType.Rectangle);
                __builder.AddComponentParameter(3, "Animation", Animation.Wave);
                __builder.AddComponentParameter(4, "Height", "200px");
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<MudText>(5);
                __builder.AddComponentParameter(6, "Class", "mb-4 d-flex");
                __builder.AddComponentParameter(7, "Typo", Typo.h5);
                __builder.AddAttribute(8, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.AddMarkupContent(9, "\r\n            Preprocess Properties\r\n        ");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(10, "\r\n        ");
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "d-flex flex-wrap gap-4 align-center w100 justify-space-between");
                __builder.OpenElement(13, "div");
                __builder.AddAttribute(14, "class", "d-flex flex-wrap justify-space-between gap-4 align-center");
                __builder.AddAttribute(15, "style", "max-width: 1080px");
                // Two-way binding of the name: each change writes _preprocessModel.Name, and
                // PreprocessDisabled is recomputed on the next render.
                __Blazor.Brirobex.WebBlazor.Components.Inputs.PreprocessProperties.TypeInference.CreateMudTextField_0<string>(__builder, 16, 17, Variant.Outlined, 18, "A name for this upload", 19, true, 20, "mt-0", 21, "min-width: 310px", 22, _preprocessModel.Name, 23, EventCallback.Factory.Create(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _preprocessModel.Name = __value, _preprocessModel.Name)));
                __builder.AddMarkupContent(24, "\r\n                ");
                __builder.OpenComponent<MudCheckBox<bool>>(25);
                __builder.AddComponentParameter(26, "Label", "Is Public");
                __builder.AddComponentParameter(27, "Value", _preprocessModel.IsPublic);
                // Same binding pattern for the public flag, written straight into the model.
                __builder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _preprocessModel.IsPublic = __value, _preprocessModel.IsPublic)));
                __builder.CloseComponent();
                __builder.AddMarkupContent(29, "\r\n                ");
                __builder.OpenComponent<InputFile>(30);
                // The filter only limits what the browser's picker offers; IsValidFile still
                // rejects other extensions.
                __builder.AddComponentParameter(31, "accept", ".csv");
                // Selecting a file invokes UploadProperties with the chosen file.
                __builder.AddComponentParameter(32, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadProperties));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(33, "\r\n            ");
                __builder.OpenComponent<BrirobexButton>(34);
                __builder.AddComponentParameter(35, "Type", ButtonType.Tertiary);
                __builder.AddComponentParameter(36, "Size", ButtonSize.Lg);
                __builder.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Preprocess));
                __builder.AddComponentParameter(38, "Disabled", PreprocessDisabled);
                __builder.AddAttribute(39, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.AddMarkupContent(40, "\r\n                Preprocess\r\n            ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(41, "\r\n        ");
                __builder.OpenElement(42, "div");
                __builder.AddAttribute(43, "class", "d-flex flex-wrap align-center gap-6 py-6");
                __builder.OpenComponent<BrirobexButton>(44);
                __builder.AddComponentParameter(45, "Type", ButtonType.Tertiary);
                __builder.AddComponentParameter(46, "Size", ButtonSize.Lg);
                __builder.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Download));
                __builder.AddComponentParameter(48, "Disabled", DownloadDisabled);
                __builder.AddAttribute(49, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.AddMarkupContent(50, "\r\n                Download\r\n            ");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(51, "\r\n            ");
                __builder.OpenComponent<MudSelect<string>>(52);
                __builder.AddComponentParameter(53, "Label", "Select File");
                __builder.AddComponentParameter(54, "Variant", Variant.Filled);
                __builder.AddComponentParameter(55, "AnchorOrigin", Origin.BottomCenter);
                __builder.AddComponentParameter(56, "Style", "max-width: 500px");
                __builder.AddComponentParameter(57, "Value", _selectFileToDownload);
                // Picking an option stores its name, which enables Download.
                __builder.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _selectFileToDownload = __value, _selectFileToDownload)));
                __builder.AddAttribute(59, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // Each zip name is both the option's value and the name Download later sends
                    // to the service.
                    foreach (string name in _zipNames)
                    {
                        __Blazor.Brirobex.WebBlazor.Components.Inputs.PreprocessProperties.TypeInference.CreateMudSelectItem_1(__builder2, 60, 61, name);
                    }
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        private void UploadProperties(InputFileChangeEventArgs e)
        {
            // A rejected file leaves any file accepted earlier in the model unchanged.
            if (IsValidFile(e.File))
            {
                // The browser file object is kept rather than its contents, and its name doubles
                // as the id.
                _preprocessModel.FileUploadModel = new FileUploadModel
                {
                    FileObject = e.File,
                    FileId = e.File.Name
                };
            }
        }

        private bool IsValidFile(IBrowserFile file)
        {
            // 20971520 bytes is 20 × 1024 × 1024; the test is strictly greater, so a file of
            // exactly that size passes.
            if (file.Size > 20971520L)
            {
                Snackbar.Add($"Please choose a file that is smaller than {FileConstants.MaxFileSizeMbText}.",
                    Severity.Error);
                return false;
            }

            // The extension comparison ignores case, so "data.CSV" is accepted as the picker filter
            // accepts ".csv". A name with no extension yields an empty string and is rejected.
            if (!_acceptedExtensions.Contains(Path.GetExtension(file.Name), StringComparer.OrdinalIgnoreCase))
            {
                Snackbar.Add($"Invalid file type, only support {string.Join(", ", _acceptedExtensions)} file",
                    Severity.Error);
                return false;
            }

            return true;
        }

        private async Task Preprocess()
        {
            // The conversion is awaited before the service call, and only a true result counts as
            // success.
            PreprocessDto preprocess = await _preprocessModel.ToDto();
            if (await SystemService.Preprocess(preprocess))
            {
                Snackbar.Add("Preprocessing new properties", Severity.Success);
                return;
            }
            Snackbar.Add("Please upload file", Severity.Error);
        }

        private async Task Download()
        {
            // Only a non-null FileDto is downloaded; a null result shows the "no file is selected"
            // message whatever the cause.
            FileDto file = await SystemService.DownloadPreprocessFile(_selectFileToDownload);
            if (file != null)
            {
                // The wrapper receives the file name and raw bytes, and the success message
                // appears only after that call completes.
                await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
                Snackbar.Add("Downloading", Severity.Success);
                return;
            }
            Snackbar.Add("Can't download because no file is selected.", Severity.Error);
        }
    }
}
#pragma warning disable 219, 612, 618
#nullable enable

namespace __Blazor.Brirobex.WebBlazor.Components.Inputs.PreprocessProperties
{
    #line hidden
    /// <summary>
    /// Helpers that open a generic MudBlazor component whose type argument is inferred from the
    /// value passed in, and add each parameter with the sequence number paired with it.
    /// </summary>
    file static class TypeInference
    {
        /// <summary>
        /// Called with T as string for the upload-name field; ShrinkLabel receives true, and Value
        /// and ValueChanged carry the binding to _preprocessModel.Name.
        /// </summary>
        public static void CreateMudTextField_0<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::MudBlazor.Variant __arg0, int __seq1, global::System.String __arg1, int __seq2, global::System.Boolean __arg2, int __seq3, global::System.String __arg3, int __seq4, global::System.String __arg4, int __seq5, global::System.String __arg5, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<global::System.String> __arg6)
        {
            __builder.OpenComponent<global::MudBlazor.MudTextField<T>>(seq);
            __builder.AddComponentParameter(__seq0, "Variant", __arg0);
            __builder.AddComponentParameter(__seq1, "Label", __arg1);
            __builder.AddComponentParameter(__seq2, "ShrinkLabel", __arg2);
            __builder.AddComponentParameter(__seq3, "Class", __arg3);
            __builder.AddComponentParameter(__seq4, "Style", __arg4);
            __builder.AddComponentParameter(__seq5, "Value", __arg5);
            __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
            __builder.CloseComponent();
        }
        /// <summary>
        /// Called once per zip name; every option reuses the same sequence numbers, so the renderer
        /// tells options apart by their position in the list.
        /// </summary>
        public static void CreateMudSelectItem_1<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, T __arg0)
        {
            __builder.OpenComponent<global::MudBlazor.MudSelectItem<T>>(seq);
            __builder.AddComponentParameter(__seq0, "Value", __arg0);
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 219, 612, 618
