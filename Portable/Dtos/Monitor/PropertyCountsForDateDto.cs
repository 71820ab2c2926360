/*
 * Carries one date's property counts by approved, linked, invited and uploaded state; the counts
 * are unsigned, so none can be negative.
 */
using System;

namespace Portable.Dtos.Monitor;

public class PropertyCountsForDateDto : IDateDto
{
    public DateTime Date { get; set; }
    public uint ApprovedPropertyCount { get; set; }
    public uint OnlyLinkedPropertyCount { get; set; }
    public uint OnlyInvitedPropertyCount { get; set; }
    public uint OnlyUploadedPropertyCount { get; set; }
}
