/*
 * Converts risks and risk reports from their DTOs into the editable RiskModel and RiskReportModel,
 * and turns an edited RiskModel into create or update DTOs. Times are UTC in the DTOs and local
 * time in the model. Images and files are held in change-tracking collections, so the update DTO
 * sends only added, removed and reordered images and added and removed files, while the create DTO
 * sends only added items. Both outgoing conversions are async because the added images are
 * converted with an awaited call.
 */
using GeoJSON.Net.Feature;
using System.Linq;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Portable.Dtos.Images;
using Portable.Dtos.Risk;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Models;
using Portable.Dtos;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class RiskModelExtensions
{
    /// <summary>
    /// Convert the risk DTO to a risk model
    /// </summary>
    /// <param name="riskDto">Risk DTO to convert</param>
    /// <returns>Risk model</returns>
    public static RiskModel ToModel(this RiskDto riskDto)
    {
        // Location is built from the DTO's geometry, or from null when the DTO has no location.
        // The auto-elimination time becomes local for editing and is turned back to UTC by both
        // outgoing conversions. Each file is mapped with the risk id and a route format whose {0}
        // and {1} placeholders it fills.
        return new RiskModel
        {
            Id = riskDto.Id,
            Title = riskDto.Title,
            Description = riskDto.Description,
            RiskType = riskDto.RiskType,
            Likelihood = riskDto.Likelihood,
            PotentialHarm = riskDto.PotentialHarm,
            MitigationState = riskDto.MitigationState,
            Location = new RiskLocationModel(riskDto.Location?.Geometry),
            Images = new ImageList(riskDto.Images),
            LastModifiedUtc = riskDto.LastModifiedUtc,
            AutoEliminationDateTime = riskDto.AutoEliminationDateTimeUtc?.ToLocalTime(),
            ManagementActions = riskDto.ManagementActions.ToModel(),
            Files = new TrackedCollection<Models.Properties.Files.FileModel>(
                riskDto.Files.Select(f => f.ToModel(riskDto.Id, "api/risks/{0}/files/{1}"))),
            PropertyId = riskDto.PropertyId
        };
    }

    /// <summary>
    /// Convert the risk model to a risk update DTO
    /// </summary>
    /// <param name="model">Risk model to convert</param>
    /// <returns>Risk update DTO</returns>
    public static async Task<RiskUpdateDto> ToUpdateDto(this RiskModel model)
    {
        // Added images are converted asynchronously before the DTO is built. Removed files that
        // have no Id are left out, as there is no id to send for them.
        return new RiskUpdateDto
        {
            RiskType = model.RiskType,
            Title = model.Title,
            Description = model.Description,
            ImagesToAdd = await model.Images.AddedImages.ToImageToAddDtoList(),
            ImagesToDelete = model.Images.RemovedImageIds.ToList(),
            ImagesToUpdate = model.Images.ReorderedImages.ToImageToUpdateDtoList(),
            AutoEliminationDateTimeUtc = model.AutoEliminationDateTime?.ToUniversalTime(),
            PotentialHarm = model.PotentialHarm,
            Likelihood = model.Likelihood,
            MitigationState = model.MitigationState,
            Location = model.Location.ToFeature(),
            ManagementActions = model.ManagementActions.ToDto(),
            AddedFiles = model.Files.Added.Select(f => f.ToFileUploadDto()).ToList(),
            RemovedFileIds = model.Files.Removed.Where(f => f.Id != null).Select(f => f.Id!.Value).ToList(),
        };
    }

    /// <summary>
    /// Convert a risk model to a risk create DTO
    /// </summary>
    /// <param name="model">Risk model to convert</param>
    /// <returns>Risk create DTO</returns>
    public static async Task<RiskCreateDto> ToCreateDto(this RiskModel model)
    {
        // Unlike the update DTO, this sends no image deletions, reorders or file removals, only
        // added images and files.
        return new RiskCreateDto
        {
            RiskType = model.RiskType,
            Title = model.Title,
            Description = model.Description,
            ImagesToAdd = await model.Images.AddedImages.ToImageToAddDtoList(),
            AutoEliminationDateTimeUtc = model.AutoEliminationDateTime?.ToUniversalTime(),
            PotentialHarm = model.PotentialHarm,
            Likelihood = model.Likelihood,
            MitigationState = model.MitigationState,
            Location = model.Location.ToFeature(),
            ManagementActions = model.ManagementActions.ToDto(),
            AddedFiles = model.Files.Added.Select(f => f.ToFileUploadDto()).ToList(),
        };
    }

    /// <summary>
    /// Convert a risk report DTO to a risk report model
    /// </summary>
    /// <param name="riskReportDto">Risk report DTO to convert</param>
    /// <returns>Risk report model</returns>
    public static RiskReportModel ToModel(this RiskReportDto riskReportDto)
    {
        // A report is mapped with a Status instead of likelihood, harm and mitigation state, and
        // without files or management actions.
        return new RiskReportModel
        {
            Id = riskReportDto.Id,
            Title = riskReportDto.Title,
            Description = riskReportDto.Description,
            RiskType = riskReportDto.RiskType,
            Status = riskReportDto.Status,
            Location = new RiskLocationModel(riskReportDto.Location?.Geometry),
            Images = new ImageList(riskReportDto.Images),
            LastModifiedUtc = riskReportDto.LastModifiedUtc
        };
    }
}
