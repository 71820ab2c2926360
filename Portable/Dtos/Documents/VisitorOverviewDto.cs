/*
 * One visitor overview row: name, company, last visit in UTC, counts of shared and verified
 * documents, and whether they are inducted.
 */
using System;

namespace Portable.Dtos.Documents;

public class VisitorOverviewDto
{
    public long VisitingUserId { get; set; }
    public string Name { get; set; }
    public string CompanyName { get; set; }
    public DateTime LastVisitDateUtc { get; set; }
    public int TotalSharedDocumentsCount { get; set; }
    public int VerifiedSharedDocumentsCount { get; set; }
    public bool IsInducted { get; set; }
}
