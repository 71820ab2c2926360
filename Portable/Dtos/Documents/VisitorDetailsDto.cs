/*
 * Full details of one visiting user: name, profile image, company and job title, email and phone,
 * induction state with who and when, and the documents they shared. SharedDocuments has no
 * initializer, so it starts null.
 */
using System;
using System.Collections.Generic;
using Portable.Dtos.Images;

namespace Portable.Dtos.Documents;

public class VisitorDetailsDto
{
    public long VisitingUserId { get; set; }
    public string Name { get; set; }
    public ImageDto ProfileImage { get; set; }
    public string CompanyName { get; set; }
    public string CompanyJobTitle { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public bool IsInducted { get; set; }
    public string InductedByName { get; set; }
    public DateTime? InductedAtUtc { get; set; }
    public List<SharedDocumentDetailsDto> SharedDocuments { get; set; }
}
