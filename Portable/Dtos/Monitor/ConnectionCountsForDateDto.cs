/*
 * Carries one date's connection counts: a total beside the check-in, recorded and bin movement
 * counts. Nothing here ties Total to the parts.
 */
using System;

namespace Portable.Dtos.Monitor;

public class ConnectionCountsForDateDto : IDateDto
{
    public DateTime Date { get; set; }
    public int Total { get; set; }
    public int CheckInConnectionsCount { get; set; }
    public int RecordedMovementsCount { get; set; }
    public int BinMovementsCount { get; set; }
}
