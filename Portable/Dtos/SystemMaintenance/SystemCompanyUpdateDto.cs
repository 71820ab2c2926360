/*
 * Holds two settable strings, ChargebeeId and CountryCode, both null until assigned.
 */
namespace Portable.Dtos.SystemMaintenance;

public class SystemCompanyUpdateDto
{
    public string ChargebeeId { get; set; }
    public string CountryCode { get; set; }
}
