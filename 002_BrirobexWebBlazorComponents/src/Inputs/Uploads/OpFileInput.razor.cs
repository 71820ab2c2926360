/*
 * A file upload form field that keeps a caller-bound collection of FileModel objects, checks new
 * files by count, type and size, and joins an enclosing form for validation. Each upload batch
 * clears the old errors, rejects the whole batch if it would go over MaxFiles, and otherwise adds
 * each passing file to Files. It then loads the bytes of those files at the same time and raises
 * FilesChanged. Rejections of single files go to _uploadErrors, while batch and Validate errors go
 * to _errorText, which IsValid reads.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Uploads;

public partial class OpFileInput : ComponentBase, IOpFormField, IDisposable
{
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    [Parameter]
    public ICollection<FileModel> Files { get; set; } = new List<FileModel>();

    [Parameter]
    public EventCallback<ICollection<FileModel>> FilesChanged { get; set; }

    /// <summary>
    /// Pairs each rejected file with its message. It is cleared at the start of every upload batch
    /// and kept apart from the field-level _errorText.
    /// </summary>
    private List<(FileModel, string)> _uploadErrors = new();

    private string? _errorText;

    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool Required { get; set; }

    /// <summary>
    /// Null means no limit, because comparing an int with a null int? such as Files.Count &gt;
    /// MaxFiles evaluates to false.
    /// </summary>
    [Parameter]
    public int? MaxFiles { get; set; } = 1;

    [Parameter]
    public long MaxSize { get; set; } = long.MaxValue;

    [Parameter]
    public IEnumerable<FileType> AcceptedTypes { get; set; } = new HashSet<FileType>();

    [Parameter]
    public IEnumerable<FileTypeGroup> AcceptedTypeGroups { get; set; } = new HashSet<FileTypeGroup>();

    /// <summary>
    /// The default MaxFiles of 1 gives a single-file input, while null or 2 and above allows
    /// several files.
    /// </summary>
    private bool Multiple => MaxFiles is null or > 1;

    private bool IsValid => string.IsNullOrWhiteSpace(_errorText);

    [CascadingParameter]
    public IOpForm? Form { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Registers only when a cascading form exists, and Dispose removes the field again so the
        // form does not keep a disposed field.
        Form?.Add(this);
    }

    public Task<bool> Validate()
    {
        // Stores the message as well as returning the flag, so IsValid shows the result of the
        // last validation.
        _errorText = GetValidationErrors();
        
        return Task.FromResult(string.IsNullOrWhiteSpace(_errorText));
    }

    public void Dispose()
    {
        Form?.Remove(this);
    }

    public string GetElementId() => Id;

    private async Task OnFilesUploaded(IEnumerable<FileModel> uploadedFiles)
    {
        _errorText = null;
        _uploadErrors.Clear();
        // Re-renders before the awaited loading, so old messages disappear at once.
        await InvokeAsync(StateHasChanged);

        var files = ValidateUploadedFiles(uploadedFiles);
        var tasks = new List<Task>();
        foreach (var file in files) {
            // Changes the bound collection in place and returns it through FilesChanged; a file is
            // added before its bytes have loaded.
            Files.Add(file);
            tasks.Add(file.LoadBytesIntoMemory());
        }

        // FilesChanged fires only after every load finishes, and a load that fails stops the
        // method here before the callback runs.
        await Task.WhenAll(tasks.ToArray());
        
        await FilesChanged.InvokeAsync(Files);
    }

    private async Task RemoveFile(FileModel file)
    {
        Files.Remove(file);

        await FilesChanged.InvokeAsync(Files);
    }

    private string? GetValidationErrors()
    {
        // The Required check comes first, so an empty required list reports Required. With
        // MaxFiles 3 and four files, the check below reports the formatted too-many message.
        if (Required && Files.Count < 1) {
            return Resource.Required;
        }

        if (Files.Count > MaxFiles) {
            return string.Format(Resource.TooManyFilesMaxX, MaxFiles);
        }
        
        return null;
    }

    private IEnumerable<FileModel> ValidateUploadedFiles(IEnumerable<FileModel> newFiles)
    {
        newFiles = newFiles.ToList();
        // Existing and new files are counted together. With MaxFiles 2, one existing file and two
        // new ones make 3, so the whole batch is rejected and nothing is added.
        var count = Files.Count + newFiles.Count();
        if (count > MaxFiles) {
            _errorText = string.Format(Resource.TooManyFilesMaxX, MaxFiles);
            return new List<FileModel>();
        }

        var accepted = AcceptedFileTypes();
        var files = new List<FileModel>();
        foreach (var file in newFiles) {
            // An empty accepted set lets every type through. The type is checked before the size,
            // so a file that fails both gets only the type message.
            if (accepted.Count > 0 && !FileUtils.IsFileType(file.Name, accepted.ToArray())) {
                _uploadErrors.Add((file, Resource.FileTypeNotSupported));
            } else if (file.Size > MaxSize) {
                _uploadErrors.Add((file, string.Format(Resource.ExceedsMaxFileSizeOfX, FileConstants.MaxFileSizeMbText)));
            } else {
                files.Add(file);
            }
        }

        return files;
    }

    private HashSet<FileType> AcceptedFileTypes()
    {
        var fileTypes = AcceptedTypes.ToHashSet();
        // Joins the single types with the types each group expands to, and the HashSet drops any
        // duplicates.
        fileTypes.UnionWith(AcceptedTypeGroups.SelectMany(g => g.GetFileTypes()));

        return fileTypes;
    }
}
