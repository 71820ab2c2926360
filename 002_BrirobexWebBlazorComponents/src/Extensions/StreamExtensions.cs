namespace Brirobex.WebBlazor.Components.Extensions;

public static class StreamExtensions
{
    /// <summary>
    /// This will copy the contents of the stream to a byte array, no longer _needing_ the stream.
    /// </summary>
    public static async Task<byte[]> ToByteArray(this Stream stream)
    {
        // The stream has to be seekable, since Length is read. Convert.ToInt32 throws for streams
        // over int.MaxValue bytes.
        var buffer = new byte[stream.Length];

        for (var totalBytesCopied = 0; totalBytesCopied < stream.Length;)
        {
            var bytesRead = await stream.ReadAsync(buffer, totalBytesCopied,
                Convert.ToInt32(stream.Length) - totalBytesCopied);
            // If the stream ends early the loop stops, and the rest of the buffer stays zero.
            if (bytesRead == 0) break;
            totalBytesCopied += bytesRead;
        }

        return buffer;
    }
}
