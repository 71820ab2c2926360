/*
 * Gathers what is sent to update a risk: the same editable fields a create request has, plus
 * separate lists of attachment changes.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Risks;
using GeoJSON.Net.Feature;
using Portable.Dtos.BulkUpload;
using Portable.Dtos.Images;
using Portable.Dtos.Tasks;

namespace Portable.Dtos.Risk;

public class RiskUpdateDto
{
    public string Title { get; set; }
    public string Description { get; set; }
    public RiskType RiskType { get; set; }
    public RiskLikelihood Likelihood { get; set; }
    public RiskPotentialHarm PotentialHarm { get; set; }
    public RiskMitigationState MitigationState { get; set; }
    public Feature Location { get; set; }
    public DateTime? AutoEliminationDateTimeUtc { get; set; }
    public ChecklistDto ManagementActions { get; set; }
    public List<ImageToAddDto> ImagesToAdd { get; set; }
    public List<ImageToUpdateDto> ImagesToUpdate { get; set; }
    /// <summary>
    /// Ids of images to remove; new and changed images go in the two lists above.
    /// </summary>
    public List<long> ImagesToDelete { get; set; }
    public List<FileUploadDto> AddedFiles { get; set; }
    /// <summary>
    /// Ids of files to remove, while AddedFiles carries new uploads.
    /// </summary>
    public List<long> RemovedFileIds { get; set; }
}
