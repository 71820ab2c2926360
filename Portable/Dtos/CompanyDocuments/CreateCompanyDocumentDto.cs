/*
 * Uploads a company document as raw bytes, with its name, file type, proxy company id and optional
 * UTC expiry.
 */
using System;

namespace Portable.Dtos.CompanyDocuments;

public class CreateCompanyDocumentDto
{
    public long ForProxyCompanyId { get; set; }
    public string Name { get; set; }
    public string FileType { get; set; }
    public byte[] Data { get; set; }
    public DateTime? ExpiryUtc { get; set; }
}
