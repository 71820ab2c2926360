/*
 * Holds a property card's id, name, address, owning company and optional group id, and its counts
 * of new risks and incidents.
 */
namespace Portable.Dtos.Properties;

public class PropertyCardDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public long OwningCompanyId { get; set; }
    public long? GroupId { get; set; }
    public int NumNewRisks { get; set; }
    public int NumNewIncidents { get; set; }
}
