/*
 * Runs a three-step upload dialog for suggested monitored properties. PageState moves from
 * UploadCsv through UploadCsvValidation to Finish. The CsvUpload child receives the file, its
 * validation result and the page state, and hands each back through two-way callbacks. Next
 * uploads the valid rows for CompanyId on the validation step and closes the dialog on the finish
 * step. Closing resets PageState through the IsVisible setter, and a link in the subheading
 * downloads a template CSV through JS interop.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Models;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public class UploadOsiPropertiesDialog : ComponentBase
    {
        #region Public Properties & Fields

        /// <summary>
        /// Each assignment of false, whether from the parent or from Cancel and Next, sends the
        /// dialog back to its first step so reopening starts fresh. Only PageState is reset here;
        /// File and ValidationModel keep their last values.
        /// </summary>
        [Parameter]
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;

                // Reset the dialog state when closed.
                if (!_isVisible)
                {
                    PageState = DialogState.UploadCsv;
                }
            }
        }

        /// <summary>
        /// Invoked with false whenever this component closes itself, so the parent's bound value
        /// follows.
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        [Parameter]
        public long CompanyId { get; set; }

        /// <summary>
        /// Raised only after the service upload has completed, and before the dialog switches to
        /// the Finish step.
        /// </summary>
        [Parameter]
        public EventCallback PropertiesUploaded { get; set; }

        #endregion

        #region Private Properties & Fields

        /// <summary>
        /// True while an upload runs. It disables closing, Cancel and Next, and swaps the Next
        /// label for a spinner.
        /// </summary>
        private bool _saving = false;

        /// <summary>
        /// Read by every render branch and shared two-way with CsvUpload, which writes it back
        /// through PageStateChanged.
        /// </summary>
        private DialogState PageState { get; set; }

        private bool _isVisible;

        /// <summary>
        /// Both values are held here only so they survive re-renders; CsvUpload supplies them
        /// through FileChanged and ValidationModelChanged.
        /// </summary>
        private FileModel File { get; set; }

        private CsvValidationModel<SuggestedMonitoredPropertyCsvRow> ValidationModel { get; set; }

        #endregion

        #region Inject Services

        [Inject]
        private IJSRuntime Js { get; set; }

        [Inject]
        private HttpClient HttpClient { get; set; }

        [Inject]
        private IMonitoredPropertiesService MonitoredPropertiesService { get; set; }

        #endregion

        #region Rendering

        /// <summary>
        /// The finished flag picks the icon, the heading and its alignment. Sequence numbers are
        /// fixed per source position so the render diff can match frames; nested fragments use
        /// their own distinct ranges.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var finished = PageState == DialogState.Finish;

            builder.OpenComponent<BaseIconDialog>(0);
            builder.AddComponentParameter(1, "IsVisible", IsVisible);
            // Wraps the parent's callback directly, so a close from the base dialog skips this
            // component's setter. The PageState reset then happens only when the parent passes
            // false back in as a parameter.
            builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
            builder.AddComponentParameter(3, "Icon", finished ? "icon-check-circle" : "icon-plus-circle");
            builder.AddComponentParameter(4, "Heading", !finished ? Resource.Upload : Resource.PropertyUploadSuccessHeading);
            builder.AddComponentParameter(5, "HeadingStyle", finished ? "text-align: center;" : string.Empty);
            builder.AddComponentParameter(6, "SubheadingStyle", "text-align: center;");
            builder.AddComponentParameter(7, "HorizontallyAlignHeading", finished);
            builder.AddComponentParameter(8, "DisableClose", _saving);
            builder.AddComponentParameter(9, "ContainerStyle", "max-width: 400px;");
            builder.AddAttribute(10, "SubHeadingMarkupContent", (RenderFragment)BuildSubheading);
            builder.AddAttribute(34, "Content", (RenderFragment)BuildContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Before Finish, this shows the hint followed by an inline link button that downloads the
        /// template. On Finish, it shows the centred success text. Resource strings are wrapped in
        /// MarkupString, so any HTML in them renders unescaped.
        /// </summary>
        private void BuildSubheading(RenderTreeBuilder builder)
        {
            if (PageState != DialogState.Finish)
            {
                builder.OpenComponent<BrirobexText>(11);
                builder.AddComponentParameter(12, "UseMarkupStyling", true);
                builder.AddComponentParameter(13, "Color", (FontColor?)FontColor.Gray500);
                builder.AddComponentParameter(14, "Class", "mt-n2");
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(16, new MarkupString(Resource.UploadCsvHint));
                    text.AddMarkupContent(17, " ");
                    text.OpenComponent<BrirobexButton>(18);
                    text.AddComponentParameter(19, "Type", ButtonType.PrimaryLink);
                    text.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadTemplate));
                    text.AddComponentParameter(21, "ButtonClass", "mt-n2");
                    text.AddComponentParameter(22, "Style", "display: inline-block; position:  relative; top: 6px;");
                    text.AddAttribute(23, "ChildContent", (RenderFragment)(link =>
                    {
                        link.OpenElement(24, "div");
                        link.AddAttribute(25, "style", "font-weight: var(--font-weight-semi-bold);");
                        // Lowercased with a full stop appended so the link reads as the end of the
                        // hint sentence, for example "Template" becomes "template.".
                        link.AddContent(26, Resource.Template.ToLower() + ".");
                        link.CloseElement();
                    }));
                    text.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<BrirobexText>(27);
            builder.AddComponentParameter(28, "UseMarkupStyling", true);
            builder.AddComponentParameter(29, "Color", (FontColor?)FontColor.Gray500);
            builder.AddComponentParameter(30, "Class", "mt-n2");
            builder.AddComponentParameter(31, "Style", "text-align: center;");
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(33, new MarkupString(Resource.PropertyUploadSuccessSubheading));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the CSV upload area, then a button row whose content depends on the step.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", PageState != DialogState.Finish ? "pt-8" : "pt-3");
            builder.AddAttribute(37, "style", "max-width: 450px");

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "d-flex flex-column gap-3");

            builder.OpenComponent<CsvUpload<SuggestedMonitoredPropertyCsvRow>>(40);
            // The rows CsvUtils marks valid in the returned model are exactly the rows
            // UploadProperties later sends.
            builder.AddComponentParameter(41, "CsvValidationFunc",
                new Func<List<SuggestedMonitoredPropertyCsvRow>, CsvValidationModel<SuggestedMonitoredPropertyCsvRow>>(CsvUtils.ValidateSuggestedMonitoredPropertyCsv));
            builder.AddComponentParameter(42, "UploadErrorPromptSingular", Resource.NumPropertyCannotBeUploadedBecauseOfTheseErrors);
            builder.AddComponentParameter(43, "UploadErrorPromptPlural", Resource.NumPropertiesCannotBeUploadedBecauseOfTheseErrors);
            builder.AddComponentParameter(44, "File", File);
            // Each lambda only stores the value. Because the callback is created with this as
            // receiver, this component re-renders afterwards and the Next button's disabled state
            // is recomputed.
            builder.AddComponentParameter(45, "FileChanged",
                EventCallback.Factory.Create<FileModel>(this, (FileModel value) => { File = value; }));
            builder.AddComponentParameter(46, "ValidationModel", ValidationModel);
            builder.AddComponentParameter(47, "ValidationModelChanged",
                EventCallback.Factory.Create<CsvValidationModel<SuggestedMonitoredPropertyCsvRow>>(this,
                    (CsvValidationModel<SuggestedMonitoredPropertyCsvRow> value) => { ValidationModel = value; }));
            builder.AddComponentParameter(48, "PageState", PageState);
            builder.AddComponentParameter(49, "PageStateChanged",
                EventCallback.Factory.Create<DialogState>(this, (DialogState value) => { PageState = value; }));
            builder.CloseComponent();

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "d-flex gap-3");

            // On the Finish step only the Finish button remains.
            if (PageState != DialogState.Finish)
            {
                builder.OpenComponent<BrirobexButton>(53);
                builder.AddComponentParameter(54, "Type", ButtonType.Secondary);
                builder.AddComponentParameter(55, "FullWidth", true);
                builder.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                builder.AddComponentParameter(57, "Disabled", _saving);
                builder.AddAttribute(58, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(59, Resource.Cancel);
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<BrirobexButton>(60);
            builder.AddComponentParameter(61, "FullWidth", true);
            builder.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
            builder.AddComponentParameter(63, "Disabled", _saving || DisableNextOnCsvUpload);
            builder.AddAttribute(64, "ChildContent", (RenderFragment)(button =>
            {
                // While saving, the label is replaced by a small spinner and the return skips the
                // text.
                if (_saving)
                {
                    button.OpenElement(65, "div");
                    button.AddAttribute(66, "class", "d-flex align-center");
                    button.OpenComponent<CssLoadingSpinner>(67);
                    button.AddComponentParameter(68, "Size", FontSize.Small);
                    button.AddComponentParameter(69, "Color", "var(--web-gray-500)");
                    button.CloseComponent();
                    button.CloseElement();
                    return;
                }

                button.AddContent(70, NextButtonText);
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion

        #region Private Computed Properties & Methods

        private string NextButtonText => PageState != DialogState.Finish
            ? Resource.Next
            : Resource.Finish;

        /// <summary>
        /// Next is always blocked on the UploadCsv step. On the validation step it is blocked only
        /// when no row passed; for example, 3 valid rows out of 5 enables it, while 0 of 5 disables
        /// it.
        /// </summary>
        private bool DisableNextOnCsvUpload => PageState == DialogState.UploadCsv ||
            (PageState == DialogState.UploadCsvValidation && ValidationModel?.ValidRows.Count == 0);

        /// <summary>
        /// The UploadCsv step never reaches this switch because Next is disabled there. Any state
        /// other than the two handled ones throws.
        /// </summary>
        private async Task Next()
        {
            switch (PageState)
            {
                case DialogState.UploadCsvValidation:
                    await UploadProperties();
                    break;

                case DialogState.Finish:
                    // Setting the property locally runs the setter's reset to UploadCsv before the
                    // parent is told.
                    IsVisible = false;
                    await IsVisibleChanged.InvokeAsync(false);
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        private void Cancel()
        {
            IsVisible = false;
            // The returned task is discarded because Cancel is synchronous, so the parent's
            // handler is not awaited.
            _ = IsVisibleChanged.InvokeAsync(false);
        }

        /// <summary>
        /// Setting _saving before the first await lets the render after the handler yields show the
        /// spinner and lock the dialog. If the service or the PropertiesUploaded handler throws,
        /// the finally block still clears _saving, PageState stays on the validation step, and the
        /// exception propagates. PropertiesUploaded is awaited before the switch to Finish, so the
        /// parent's own handling finishes first.
        /// </summary>
        private async Task UploadProperties()
        {
            _saving = true;
            try
            {
                await MonitoredPropertiesService.UploadProperties(CompanyId, ValidationModel.ValidRows);
                await PropertiesUploaded.InvokeAsync();
                PageState = DialogState.Finish;
            }
            finally
            {
                _saving = false;
            }
        }

        /// <summary>
        /// Fetches the template from the component library's static _content path as bytes. The JS
        /// interop wrapper then saves it under the same file name.
        /// </summary>
        private async Task DownloadTemplate()
        {
            var file = await HttpClient.GetByteArrayAsync("_content/Brirobex.WebBlazor.Components/csvs/OsiPropertiesTemplate.csv");
            var downloader = await DownloadFileWrapper.CreateInstance(Js);
            await downloader.DownloadAs("OsiPropertiesTemplate.csv", file);
        }

        #endregion
    }
}
