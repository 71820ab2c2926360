namespace Portable.Dtos;

public class JobDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool IsHighRisk { get; set; }
}
