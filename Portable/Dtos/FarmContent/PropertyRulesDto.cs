/*
 * Carries a property's rule list with a warning header and last-modified time, plus two file
 * slots.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.FarmContent;

public class PropertyRulesDto
{
    public long Id { get; set; }
    public long FarmId { get; set; }
    public string WarningHeader { get; set; }
    public List<string> Rules { get; set; }
    public DateTime LastModifiedUtc { get; set; }
    /// <summary>
    /// Each of the two file slots repeats the same four fields: id, link, description and raw
    /// bytes.
    /// </summary>
    public string File1Id { get; set; }
    public string File1Link { get; set; }
    public string File1Description { get; set; }
    public byte[] File1Bytes { get; set; }
    public string File2Id { get; set; }
    public string File2Link { get; set; }
    public string File2Description { get; set; }
    public byte[] File2Bytes { get; set; }
}
