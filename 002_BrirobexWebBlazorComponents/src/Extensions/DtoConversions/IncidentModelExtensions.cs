/*
 * Converts incident data between the server DTO shapes and the editable IncidentModel used by the
 * Blazor components. ToModel builds the model from an IncidentDto and hands nested files, linked
 * tasks and risks to their own ToModel extensions. ToListDto flattens the same DTO into a list
 * row. ToCreateDto and ToUpdateDto go the other way: create sends every image plus newly added
 * files, while update sends only the image and file changes tracked by the model, along with the
 * full set of fields. Each conversion returns null for null input.
 */
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Models;
using Portable.Dtos;
using Portable.Dtos.Images;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class IncidentModelExtensions
{
    /// <summary>
    /// Several fields are renamed on the way in, such as LocationOnFarm to AreaOnProperty and
    /// IncidentOccurredUtc to OccurredUtc, and the create and update conversions below rename them
    /// back.
    /// </summary>
    public static IncidentModel? ToModel(this IncidentDto? dto)
    {
        if (dto == null)
        {
            return null;
        }

        return new IncidentModel
        {
            Id = dto.Id,
            PropertyId = dto.PropertyId,
            CompanyId = dto.CompanyId,
            AreaOnProperty = dto.LocationOnFarm,
            AssessmentType = dto.AssessmentType,
            Title = dto.Title,
            Description = dto.Description,
            ExpectedReturnToFullDutiesDate = dto.ExpectedReturnToFullDutiesDate,
            HoursAtWork = dto.HoursAtWork,
            HowSerious = dto.HowSerious,
            Images = new ImageList(dto.Images),
            Files = new TrackedCollection<FileModel>(
                dto.Files.Select(f => f.ToModel(dto.Id, "api/incidents/{0}/files/{1}"))),
            OccurredUtc = dto.IncidentOccurredUtc,
            IncidentTypes = dto.IncidentTypes,
            OtherIncidentType = dto.OtherIncidentType,
            InjuryTypes = dto.InjuryTypes,
            OtherInjuryType = dto.OtherInjuryType,
            EquipmentOrAssetType = dto.EquipmentOrAssetType,
            VehicleType = dto.VehicleType,
            LocationsOnBody = dto.LocationsOnBody,
            EquipmentOrAssetAffectedParts = dto.EquipmentOrAssetAffectedParts,
            VehicleAffectedParts = dto.VehicleAffectedParts,
            InjurySeverity = dto.InjurySeverity,
            EquipmentOrAssetSeverityOrTheft = dto.EquipmentOrAssetSeverityOrTheft,
            VehicleSeverityOrTheft = dto.VehicleSeverityOrTheft,
            IsNotifiableEvent = dto.IsNotifiableEvent,
            ContributingFactors = dto.ContributingFactors,
            OtherContributingFactors = dto.OtherContributingFactors,
            InvestigationNotes = dto.InvestigationNotes,
            Location = dto.Location?.Geometry as GeoJSON.Net.Geometry.Point,
            PersonFirstName = dto.PersonFirstName,
            PersonLastName = dto.PersonLastName,
            PersonPhoneCountryCode = dto.PersonPhoneCountryCode,
            PersonPhoneNumber = dto.PersonPhoneNumber,
            PersonEmploymentStatus = dto.PersonEmploymentStatus,
            Manager = dto.Manager,
            ReviewedUtc = dto.ReviewedUtc,
            LinkedTasks = dto.LinkedTasks.Select(lt => lt.ToModel()).ToList(),
            IncidentRisks = dto.IncidentRisks.Select(s => s.ToModel()).OrderBy(r => r.RiskTitle).ToList(),
            Status = dto.Status,
            IsArchived = dto.IsArchived,
            DaysLost = dto.DaysLost,
            IsThisALostTimeInjury = dto.IsThisALostTimeInjury
        };
    }

    /// <summary>
    /// Builds a list row from a full incident DTO. IsPaid is set to true rather than copied, and
    /// ReportedUtc, ReviewedUtc and TimeZone are stored in DateReportedUtc, DateReviewedUtc and
    /// PropertyTimezone.
    /// </summary>
    public static IncidentListDto? ToListDto(this IncidentDto? dto)
    {
        if ( dto == null)
        {
            return null;
        }

        return new IncidentListDto
        {
            Id = dto.Id,
            CompanyId = dto.CompanyId,
            IncidentTypes = dto.IncidentTypes,
            OtherIncidentType = dto.OtherIncidentType,
            InjuryTypes = dto.InjuryTypes,
            OtherInjuryType = dto.OtherInjuryType,
            Title = dto.Title,
            DateReportedUtc = dto.ReportedUtc,
            DateReviewedUtc = dto.ReviewedUtc,
            Reporter = dto.Reporter,
            PropertyId = dto.PropertyId,
            PropertyName = dto.PropertyName,
            PropertyTimezone = dto.TimeZone,
            IsPaid = true,
            Status = dto.Status
        };
    }

    /// <summary>
    /// The method is async because the image conversion is awaited. It is the only awaited step.
    /// </summary>
    public static async Task<CreateIncidentDto?> ToCreateDto(this IncidentModel? model)
    {
        if (model == null)
        {
            return null;
        }

        // Only files in Files.Added are uploaded, and each one is read into bytes through GetBytes
        // without awaiting. ToUpdateDto repeats this same loop.
        var addedFiles = new List<FileUploadDto>();
        foreach (var f in model.Files.Added)
        {
            addedFiles.Add(
                new FileUploadDto
                {
                    Name = f.Name,
                    Data = f.GetBytes(),
                });
        }

        return new CreateIncidentDto()
        {
            ForCompanyId = model.CompanyId,
            PropertyId = model.PropertyId,
            IncidentTypes = model.IncidentTypes,
            OtherIncidentType = model.OtherIncidentType,
            InjuryTypes = model.InjuryTypes,
            OtherInjuryType = model.OtherInjuryType,
            EquipmentOrAssetType = model.EquipmentOrAssetType,
            VehicleType = model.VehicleType,
            LocationsOnBody = model.LocationsOnBody,
            EquipmentOrAssetAffectedParts = model.EquipmentOrAssetAffectedParts,
            VehicleAffectedParts = model.VehicleAffectedParts,
            InjurySeverity = model.InjurySeverity,
            EquipmentOrAssetSeverityOrTheft = model.EquipmentOrAssetSeverityOrTheft,
            VehicleSeverityOrTheft = model.VehicleSeverityOrTheft,
            IsNotifiableEvent = model.IsNotifiableEvent,
            ContributingFactors = model.ContributingFactors,
            OtherContributingFactors = model.OtherContributingFactors,
            IncidentOccurredUtc = model.OccurredUtc.GetValueOrDefault(),
            Title = model.Title,
            Description = model.Description,
            LocationOnFarm = model.AreaOnProperty,
            PersonFirstName = model.PersonFirstName,
            PersonLastName = model.PersonLastName,
            PersonPhoneCountryCode = model.PersonPhoneCountryCode,
            PersonPhoneNumber = model.PersonPhoneNumber,
            PersonEmploymentStatus = model.PersonEmploymentStatus,
            HoursAtWork = model.HoursAtWork,
            Images = await model.Images.ToImageToAddDtoList(),
            Files = addedFiles,
            Location = model.Location.ToFeatureOrNull(),
            CapturedUtc = DateTime.UtcNow,
            SendAlertsToCompanyAdmins = false,
            Manager = model.Manager,
            AssessmentType = model.AssessmentType,
            ExpectedReturnToFullDutiesDate = model.ExpectedReturnToFullDutiesDate,
            HowSerious = model.HowSerious,
            InvestigationNotes = model.InvestigationNotes,
            LinkedTasks = model.LinkedTasks.Select(lt => lt.ToDto()).ToList(),
            IncidentRisks = model.IncidentRisks.Select(s => s.ToDto()).ToList(),
            Status = model.Status,
            IsArchived = model.IsArchived,
            DaysLost = model.DaysLost,
            IsThisALostTimeInjury = model.IsThisALostTimeInjury,

        };
    }

    /// <summary>
    /// Unlike the create request, this one sends no company id and no capture time. Images and
    /// files are expressed as changes against what was loaded, while linked tasks and risks are
    /// sent as full lists.
    /// </summary>
    public static async Task<UpdateIncidentDto?> ToUpdateDto(this IncidentModel? model)
    {
        if (model == null)
        {
            return null;
        }

        var addedFiles = new List<FileUploadDto>();
        foreach (var f in model.Files.Added)
        {
            addedFiles.Add(
                new FileUploadDto
                {
                    Name = f.Name,
                    Data = f.GetBytes(),
                });
        }

        var updateDto = new UpdateIncidentDto
        {
            PropertyId = model.PropertyId,
            IncidentTypes = model.IncidentTypes,
            OtherIncidentType = model.OtherIncidentType,
            InjuryTypes = model.InjuryTypes,
            OtherInjuryType = model.OtherInjuryType,
            EquipmentOrAssetType = model.EquipmentOrAssetType,
            VehicleType = model.VehicleType,
            LocationsOnBody = model.LocationsOnBody,
            EquipmentOrAssetAffectedParts = model.EquipmentOrAssetAffectedParts,
            VehicleAffectedParts = model.VehicleAffectedParts,
            InjurySeverity = model.InjurySeverity,
            EquipmentOrAssetSeverityOrTheft = model.EquipmentOrAssetSeverityOrTheft,
            VehicleSeverityOrTheft = model.VehicleSeverityOrTheft,
            IsNotifiableEvent = model.IsNotifiableEvent,
            ContributingFactors = model.ContributingFactors,
            OtherContributingFactors = model.OtherContributingFactors,
            IncidentOccurredUtc = model.OccurredUtc.GetValueOrDefault(),
            Title = model.Title,
            Description = model.Description,
            Location = model.Location.ToFeatureOrNull(),
            LocationOnFarm = model.AreaOnProperty,
            PersonFirstName = model.PersonFirstName,
            PersonLastName = model.PersonLastName,
            PersonPhoneCountryCode = model.PersonPhoneCountryCode,
            PersonPhoneNumber = model.PersonPhoneNumber,
            PersonEmploymentStatus = model.PersonEmploymentStatus,
            HoursAtWork = model.HoursAtWork,
            ImagesToAdd = await model.Images.AddedImages.ToImageToAddDtoList(),
            ImagesToDelete = model.Images.RemovedImageIds.ToList(),
            ImagesToUpdate = model.Images.ReorderedImages.ToImageToUpdateDtoList(),
            AddedFiles = addedFiles,
            RemovedFileIds = model.Files.Removed.Where(f => f.Id != null)
                .Select(f => (long)f.Id!).ToList(),
            AssessmentType = model.AssessmentType,
            ExpectedReturnToFullDutiesDate = model.ExpectedReturnToFullDutiesDate,
            HowSerious = model.HowSerious,
            InvestigationNotes = model.InvestigationNotes,
            LinkedTasks = model.LinkedTasks.Select(lt => lt.ToDto()).ToList(),
            IncidentRisks = model.IncidentRisks.Select(s => s.ToDto()).ToList(),
            Status = model.Status,
            IsArchived = model.IsArchived,
            DaysLost = model.DaysLost,
            IsThisALostTimeInjury = model.IsThisALostTimeInjury,
            Manager = model.Manager,
        };

        return updateDto;
    }
}
