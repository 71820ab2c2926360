/*
 * Has its own Id plus a nullable CompanyId and a nullable PreCompanyId, with a name and an avatar.
 */
using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

public class ProxyCompanyDto
{
    public long Id { get; set; }
    public long? CompanyId { get; set; }
    public long? PreCompanyId { get; set; }
    public string Name { get; set; }
    public ImageDto Avatar { get; set; }
}
