/*
 * Describes a stored risk in full: its id and property, the fields a create request sends, the
 * image and file details attached, and its created and last-modified times.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Risks;
using GeoJSON.Net.Feature;
using Portable.Dtos.Images;
using Portable.Dtos.Tasks;

namespace Portable.Dtos.Risk;

public class RiskDto
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public RiskType RiskType { get; set; }
    public RiskLikelihood Likelihood { get; set; }
    public RiskPotentialHarm PotentialHarm { get; set; }
    public RiskMitigationState MitigationState { get; set; }
    public Feature Location { get; set; }
    public List<ImageDto> Images { get; set; }
    public List<FileInfoDto> Files { get; set; }
    public ChecklistDto ManagementActions { get; set; }
    public DateTime CreatedUtc { get; set; }
    public DateTime LastModifiedUtc { get; set; }
    /// <summary>
    /// The last-modified time in the property's time, kept beside the UTC value so both can be
    /// shown without converting.
    /// </summary>
    public DateTime LastModifiedInPropertyTime { get; set; }
    public DateTime? AutoEliminationDateTimeUtc { get; set; }
}
