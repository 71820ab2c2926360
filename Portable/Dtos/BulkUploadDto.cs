/*
 * Sends a named file as raw bytes for one company, together with a company farm connection type.
 */
using BriroBex.Portable.Common.DataEnums;

namespace Portable.Dtos;

public class BulkUploadDto
{
    public long CompanyId { get; set; }
    public CompanyFarmConnectionType ConnectionType { get; set; }
    public string Name { get; set; }
    public byte[] NewFileData { get; set; }
}
