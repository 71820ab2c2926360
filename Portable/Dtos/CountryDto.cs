/*
 * A country's name, three ISO codes (tri, dual and numeric), phone prefix with an integer sort
 * order, default emergency number, and ChargebeeSiteName.
 */
namespace Portable.Dtos;

public class CountryDto
{
    public string Name { get; set; }
    public string IsoTriCode { get; set; }
    public string IsoDualCode { get; set; }
    public string IsoNumericCode { get; set; }
    public string PhoneNumberPrefix { get; set; }
    public int PhonePrefixSortOrder { get; set; }
    public string DefaultEmergencyNumber { get; set; }
    public string ChargebeeSiteName { get; set; }
}
