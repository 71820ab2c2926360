/*
 * Lets a user upload a CSV of movements for the company whose id is in the route, with the page
 * content shown inside a `LoggedInAuthorizeView` given the SystemAdmin role. The user picks a file
 * through a hidden input, which `AddFile` checks with `IsValidFile` before storing it in `File`.
 * `UploadFile` then parses every row with CsvHelper and rejects empty files and future timestamps.
 * It sends the rows with the selected connection type to `IMovementsService`. The shared `File`
 * and `_submitting` state is reset after every attempt, so each upload needs a fresh file pick.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// The `long` constraint means a non-numeric company segment does not match this route.
/// </summary>
[Route("/SystemMaintenance/OsiUploadMovements/{OsiCompanyId:long}")]
public class OsiUploadMovements : ComponentBase
{
    [Parameter] public long OsiCompanyId { get; set; }
    
    [Inject] private IJSRuntime Js { get; set; } = null!;
    [Inject] private HttpClient HttpClient { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IMovementsService MovementsService { get; set; } = null!;

    /// <summary>
    /// Sent with the rows on submit and changed only by the enum select, so it keeps its value
    /// across uploads.
    /// </summary>
    private OsiConnectionType SelectedConnectionType { get; set; } = OsiConnectionType.NrlTransfer;

    /// <summary>
    /// Bound to the Submit button's `Loading` flag; it is set true at the start of `UploadFile` and
    /// cleared in its `finally`.
    /// </summary>
    private bool _submitting = false;
    
    private string _localError = "";
    private FileUploadModel File { get; set; } = new();
    private readonly string[] _acceptedExtensions = {".csv", ".txt"};

    /// <summary>
    /// These evaluate to 104,857,600 and 524,288,000 bytes. Above the first, `IsValidFile` only
    /// warns; above the second, it rejects the file and `OpenReadStream` is capped at that size.
    /// </summary>
    private const long WarningFileSize = 10485760 * 10;
    private const long MaxFileSize = 10485760 * 50;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Wraps the whole page, so none of its content is rendered through any other path.
        builder.OpenComponent<LoggedInAuthorizeView>(0);
        builder.AddComponentParameter(1, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", "OSI Upload");
        builder.CloseComponent();

        builder.OpenComponent<MudContainer>(2);
        builder.AddComponentParameter(3, "Class", "d-flex flex-column py-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildContainerContent);
        builder.CloseComponent();
    }

    private void BuildContainerContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Class", "mb-4");
        builder.AddComponentParameter(2, "Typo", Typo.h5);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(0, "Upload Movements for ");
            content.AddContent(1, OsiCompanyId);
        }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(4);
        builder.AddComponentParameter(5, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadTemplate));
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.DownloadTemplate)));
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "d-flex mt-6");

        // Hidden; the `MudFab` below is rendered as a `label` whose `for` matches this input's id,
        // so clicking it opens the browser file picker.
        builder.OpenComponent<InputFile>(10);
        builder.AddComponentParameter(11, "id", "fileInput");
        builder.AddComponentParameter(12, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddFile));
        builder.AddComponentParameter(13, "hidden", true);
        // Only a hint to the browser's picker; `IsValidFile` checks the extension again in code.
        builder.AddComponentParameter(14, "accept", ".csv,.txt");
        builder.CloseComponent();

        builder.OpenComponent<MudFab>(15);
        builder.AddComponentParameter(16, "HtmlTag", "label");
        builder.AddComponentParameter(17, "Label", "Upload csv");
        builder.AddComponentParameter(18, "Size", Size.Small);
        builder.AddComponentParameter(19, "Color", Color.Primary);
        builder.AddComponentParameter(20, "StartIcon", Icons.Material.Filled.AttachFile);
        builder.AddComponentParameter(21, "for", "fileInput");
        builder.CloseComponent();

        builder.OpenComponent<MudText>(22);
        builder.AddComponentParameter(23, "Typo", Typo.button);
        builder.AddComponentParameter(24, "class", "my-auto mx-2");
        builder.AddAttribute(25, "ChildContent", (RenderFragment)(content =>
        {
            // Before a file is chosen, or after any submit clears it, the expected column list is
            // shown in place of the file details.
            if (File.FileObject == null)
            {
                content.AddMarkupContent(0, "<span>SourcePropertyBrirobexId, SourcePropertyIndustryId, DestinationPropertyBrirobexId, DestinationPropertyIndustryId, OccurredUtc, StartedUtc, UserId, Tags</span>");
                return;
            }

            content.AddContent(1, File.FileId);
            content.AddContent(2, " ");
            content.OpenElement(3, "code");
            content.AddContent(4, ByteArrayExtensions.PrettifyFileSize(File.FileObject.Size));
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "my-1");
        builder.AddAttribute(28, "style", "max-width: fit-content;");
        builder.OpenComponent<BrirobexEnumSelect<OsiConnectionType>>(29);
        builder.AddComponentParameter(30, "Label", "Movement Type");
        builder.AddComponentParameter(31, "SelectedItem", SelectedConnectionType);
        builder.AddComponentParameter(32, "SelectedItemChanged", EventCallback.Factory.Create<OsiConnectionType>(this, (OsiConnectionType value) => SelectedConnectionType = value));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<BrirobexButton>(33);
        builder.AddComponentParameter(34, "Class", "my-6");
        builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UploadFile));
        builder.AddComponentParameter(36, "Loading", _submitting);
        builder.AddAttribute(37, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Submit")));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(38);
        builder.AddComponentParameter(39, "Color", Color.Error);
        builder.AddAttribute(40, "ChildContent", (RenderFragment)(content => content.AddContent(0, _localError)));
        builder.CloseComponent();
    }

    private void AddFile(InputFileChangeEventArgs e)
    {
        // A rejected file leaves any earlier accepted selection in place.
        if (IsValidFile(e.File) == false)
            return;

        File.FileObject = e.File;
        File.FileId = e.File.Name;
    }

    private async Task UploadFile()
    {
        // Clears the previous error so only a failure from this attempt is displayed.
        _localError = "";
        try
        {
            _submitting = true;

            // With both callbacks set to null, CsvHelper does not throw for header mismatches or
            // missing fields, so absent columns leave the row's properties at their defaults. If
            // no file is set, the exception from this call ends up in the `catch` below.
            var reader = new CsvReader(new StreamReader(File.FileObject.OpenReadStream(MaxFileSize)), new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HeaderValidated = null, MissingFieldFound = null
            });
            var records = reader.GetRecordsAsync<MovementUploadCsvRow>();

            var results = new List<MovementUploadCsvRow>();
            // Reads all rows into memory before any check, so the validations below see the whole
            // file.
            await foreach (var record in records.ConfigureAwait(false))
            {
                results.Add(record);
            }
            // CsvHelper treats the first row as the header. A file with a single data row and no
            // header therefore yields zero records, which is why the message mentions headers.
            if (!results.Any())
            {
                Snackbar.Add("No movements found in file. Make sure you included the headers row in the file.", Severity.Error);
                return;
            }

            // Captured once so every row is compared against the same instant.
            var now = DateTime.UtcNow;
            // One future timestamp in any row rejects the whole file and nothing is sent.
            if (results.Any(m => m.OccurredUtc > now || m.StartedUtc > now))
            {
                Snackbar.Add("Cannot upload movements in the future", Severity.Error);
                return;
            }

            var success = await MovementsService.UploadMovements(OsiCompanyId, SelectedConnectionType, results);
            // Only a `true` result shows the success message; any other result shows nothing from
            // this method.
            if (success == true)
            {
                Snackbar.Add($"Uploaded {results.Count} movements", Severity.Success);
            }
        }
        catch (Exception ex)
        {
            // Parse, read and service errors are all shown in the red text under the button rather
            // than as a snackbar.
            _localError = ex.Message;
        }
        finally
        {
            // Runs after the early returns too, so the user must pick the file again after any
            // attempt, whether it succeeds or fails.
            File = new FileUploadModel();
            _submitting = false;
        }
    }

    private bool IsValidFile(IBrowserFile file)
    {
        // The size limits are checked before the extension. A very large file with a wrong
        // extension therefore gets the warning followed by the error.
        if (file.Size > MaxFileSize)
        {
            Snackbar.Add("We don't support uploading files larger than " + FileConstants.MaxFileSizeMbText, Severity.Error);
            return false;
        }

        // Warns but does not reject; execution continues to the extension check.
        if (file.Size > WarningFileSize)
        {
         Snackbar.Add("That file is very large, maybe double check it is the right file!", Severity.Warning);
        }

        // Path.GetExtension includes the leading dot; the lookup ignores case, so ".CSV" matches.
        if (_acceptedExtensions.Contains(Path.GetExtension(file.Name), StringComparer.OrdinalIgnoreCase) == false)
        {
            Snackbar.Add("Please choose a .csv file.", Severity.Error);
            return false;
        }

         return true;
    }

    private async Task DownloadTemplate()
    {
        // Fetches the template as a static asset published by the components library, so it comes
        // from the app's own origin.
        var template = await HttpClient.GetByteArrayAsync("_content/Brirobex.WebBlazor.Components/csvs/OsiMovementsTemplate.csv");
        // Creates the download wrapper through JS interop with the injected runtime.
        var downloader = await Components.InteropWrappers.DownloadFileWrapper.CreateInstance(Js);
        // Hands the fetched bytes to that wrapper to save under the given file name.
        await downloader.DownloadAs("OsiMovementsTemplate.csv", template);
    }
}
