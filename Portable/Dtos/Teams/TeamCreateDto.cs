/*
 * A team name and an image as raw bytes, null when not set.
 */
namespace Portable.Dtos.Teams;

public class TeamCreateDto
{
    public string Name { get; set; }
    public byte[] Image { get; set; }
}
