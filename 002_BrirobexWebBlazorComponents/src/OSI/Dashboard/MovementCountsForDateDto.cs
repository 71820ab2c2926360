/*
 * An unsigned count of movements for one date, as an IDateDto.
 */
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.OSI.Dashboard;

public class MovementCountsForDateDto : IDateDto
{
    public DateTime Date { get; set; }
    public uint MovementsCount { get; set; }
}
