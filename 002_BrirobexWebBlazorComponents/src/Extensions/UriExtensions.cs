namespace Brirobex.WebBlazor.Components.Extensions;

/// <summary>
/// Reads the content an image or file URI points at: a data URI is decoded in place, any other URI
/// is fetched.
/// </summary>
public static class UriExtensions
{
    private const string Base64Marker = ";base64,";

    public static async Task<byte[]> ToByteArray(this string uri)
    {
        var markerIndex = uri.IndexOf(Base64Marker, StringComparison.Ordinal);
        if (uri.StartsWith("data:", StringComparison.OrdinalIgnoreCase) && markerIndex >= 0)
        {
            return Convert.FromBase64String(uri[(markerIndex + Base64Marker.Length)..]);
        }

        using var client = new HttpClient();
        return await client.GetByteArrayAsync(uri);
    }

    public static async Task<string> ToBase64Str(this string uri)
    {
        return Convert.ToBase64String(await uri.ToByteArray());
    }
}
