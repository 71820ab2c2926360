// Stands in for the NuGet package Blazor.Cropper (not served here): what the cropper hands back.
using System.Threading.Tasks;

namespace Blazor.Cropper;

public class CropResult
{
    private readonly byte[] _data;

    internal CropResult(byte[] data, CropImageFormat format)
    {
        _data = data;
        Format = format;
    }

    public CropImageFormat Format { get; }

    public Task<byte[]> GetDataAsync()
    {
        return Task.FromResult(_data);
    }
}
