/*
 * Describes a risk report: its id, title, description, type, status, GeoJSON location, images and
 * last-modified times, with who dismissed it and the discard reason.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Risks;
using GeoJSON.Net.Feature;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Images;

namespace Portable.Dtos.Risk;

public class RiskReportDto
{
    public long Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public RiskType RiskType { get; set; }
    public RiskReportStatus Status { get; set; }
    public Feature Location { get; set; }
    public List<ImageDto> Images { get; set; }
    public DateTime LastModifiedUtc { get; set; }
    public DateTime LastModifiedInPropertyTime { get; set; }
    /// <summary>
    /// Plain text here, unlike the user profile a dismissed risk summary carries.
    /// </summary>
    public string DismissedBy { get; set; }
    public string DiscardReason { get; set; }
}
