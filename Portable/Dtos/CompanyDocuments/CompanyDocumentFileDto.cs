/*
 * A document file's name and, if one is set, its UTC deletion time.
 */
using System;

namespace Portable.Dtos.CompanyDocuments;

public class CompanyDocumentFileDto
{
    public string Name { get; set; }
    public DateTime? DeletedUtc { get; set; }
}
