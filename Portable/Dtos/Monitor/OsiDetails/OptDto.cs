/*
 * Carries one approval flag.
 */
namespace Portable.Dtos.Monitor.OsiDetails;

public class OptDto
{
    public bool Approved { get; set; }
}
