/*
 * Holds the company name that goes with an app invite's details.
 */
namespace Portable.Dtos;

public class AppInviteDetailsDto
{
    public string CompanyName { get; set; }
}
