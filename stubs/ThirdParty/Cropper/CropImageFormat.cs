// Stands in for the NuGet package Blazor.Cropper (not served here): the type of the image handed back.
using System.Collections.Generic;

namespace Blazor.Cropper;

/// <summary>
/// The chosen file's MIME type and its file extension without the dot.
/// </summary>
public class CropImageFormat
{
    internal CropImageFormat(string defaultMimeType, string fileExtension)
    {
        DefaultMimeType = defaultMimeType;
        FileExtensions = new[] { fileExtension };
    }

    public string DefaultMimeType { get; }

    public IEnumerable<string> FileExtensions { get; }
}
