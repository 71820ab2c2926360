/*
 * Holds the URL text for a QR code.
 */
namespace Portable.Dtos.SystemMaintenance;

public class QrCodeDto
{
    public string Url { get; set; }
}
