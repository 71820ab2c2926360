/*
 * Represents a file that was either picked in the browser or described by stored metadata such as
 * Id and Url. Only the IBrowserFile constructor gives LoadBytesIntoMemory something to read. Until
 * that call finishes, GetBytes returns an empty array and IsLocalFile is false.
 */
using Microsoft.AspNetCore.Components.Forms;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Models.Properties.Files;

public class FileModel
{
    private readonly IBrowserFile? _browserFile;
    private byte[] _bytes = Array.Empty<byte>();

    public FileModel()
    {
    }

    public FileModel(IBrowserFile browserFile)
    {
        _browserFile = browserFile;
        Name = browserFile.Name;
        Path = browserFile.Name;
        Size = browserFile.Size;
    }

    public long? Id { get; set; }
    public string? Name { get; set; }
    public string? Path { get; set; }
    public string? Url { get; set; }
    public long Size { get; set; }

    /// <summary>
    /// True only once non-empty content has been loaded, so a zero-byte upload also reports false.
    /// </summary>
    public bool IsLocalFile => _bytes.Length > 0;

    public byte[] GetBytes() => _bytes;

    public async Task LoadBytesIntoMemory()
    {
        if (_browserFile is null) return;
        // Reads at most 20 * 1024 * 1024 = 20,971,520 bytes; IBrowserFile.OpenReadStream throws
        // for a larger file rather than truncating it.
        var bytes = await _browserFile
            .OpenReadStream(20 * 1024 * 1024)
            .ToByteArray();
        _bytes = bytes;
    }
}
