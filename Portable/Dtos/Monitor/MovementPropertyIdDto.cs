namespace Portable.Dtos.Monitor;

public class MovementPropertyIdDto
{
    public long? BrirobexId { get; set; }
    public string IndustryId { get; set; }
}
