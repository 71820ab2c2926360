/*
 * Carries a job's id, name and high-risk flag.
 */
namespace Portable.Dtos;

public class JobDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool IsHighRisk { get; set; }
}
