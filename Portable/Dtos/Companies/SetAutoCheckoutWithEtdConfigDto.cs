/*
 * Turns auto checkout with Etd on or off; GetAutoCheckoutWithEtdConfigDto is the form used for
 * reading it.
 */
namespace Portable.Dtos.Companies;

public class SetAutoCheckoutWithEtdConfigDto
{
    public bool IsEnabled { get; set; }
}
