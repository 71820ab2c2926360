/*
 * Holds the editable state of one incident. Copy and CopyFrom take a snapshot whose lists are new
 * instances, so adding or removing items on one side leaves the other unchanged. EqualsForEdit
 * then compares a working copy against that snapshot field by field to decide whether anything
 * changed. It stops at the first difference and writes that field's name and values to the
 * console. Files are never compared with the other model: only the receiver's own tracked
 * additions and removals count.
 */
using Portable.Dtos.Images;
using Portable.Dtos.User;
using Brirobex.WebBlazor.Components.Models.Incidents;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using BriroBex.Portable.Common.Enums.Incidents;
using BriroBex.Portable.Common.Models;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using IncidentType = BriroBex.Portable.Common.Enums.Incidents.IncidentType;
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Brirobex.WebBlazor.Components.Models.Properties.Incidents
{
    /// <summary>
    /// Plain mutable holder with no validation. An empty list and a null list are different states
    /// here, because EqualsForEdit guards against null only for LinkedTasks and IncidentRisks.
    /// </summary>
    public class IncidentModel
    {
        #region Properties
        
        /// <summary>
        /// Id is copied by CopyFrom but never compared in EqualsForEdit, so two models that differ
        /// only by Id count as equal.
        /// </summary>
        public long? Id { get; set; }

        /// <summary>
        /// Starts as an empty list; CopyFrom calls ToList on it and EqualsForEdit calls
        /// SequenceEqual on it, with no null check in either.
        /// </summary>
        public List<IncidentType> IncidentTypes { get; set; } = new();
        public string? OtherIncidentType { get; set; }

        /// <summary>
        /// Like IncidentTypes, this list is copied with ToList and compared in order.
        /// </summary>
        public List<IncidentInjuryType> InjuryTypes { get; set; } = new();
        public string? OtherInjuryType { get; set; }

        public string? EquipmentOrAssetType { get; set; }
        public string? VehicleType { get; set; }

        /// <summary>
        /// Copied with ToList and compared in order, so reordering body locations alone counts as
        /// an edit.
        /// </summary>
        public List<IncidentBodyLocationOfInjury> LocationsOnBody { get; set; } = new();

        public string? EquipmentOrAssetAffectedParts { get; set; }
        public string? VehicleAffectedParts { get; set; }
        /// <summary>
        /// The severity enums and IsNotifiableEvent are plain values, copied by assignment and
        /// compared with !=.
        /// </summary>
        public InjurySeverity InjurySeverity { get; set; }
        public IncidentDamageSeverityOrTheft EquipmentOrAssetSeverityOrTheft { get; set; }
        public IncidentDamageSeverityOrTheft VehicleSeverityOrTheft { get; set; }
        public bool IsNotifiableEvent { get; set; }

        public List<IncidentContributingFactor> ContributingFactors { get; set; } = new();
        public string? OtherContributingFactors { get; set; }

        /// <summary>
        /// CopyFrom gives the copy its own ImageList over a copied item list. EqualsForEdit
        /// compares the items in order, using the item type's own Equals.
        /// </summary>
        public ImageList Images { get; set; } = new();
        /// <summary>
        /// Files that are attached to this incident.
        /// </summary>
        public TrackedCollection<FileModel> Files { get; set; } = new();

        /// <summary>
        /// CompanyId is copied but not compared, so changing only the company does not make
        /// EqualsForEdit return false.
        /// </summary>
        public long? CompanyId { get; set; }
        public long? PropertyId { get; set; }
        public Point? Location { get; set; }
        /// <summary>
        /// LocationLatitude, LocationLongitude and CompanyAreaId are neither copied by CopyFrom nor
        /// compared by EqualsForEdit. A Copy() therefore leaves them null, and edits to them alone
        /// go undetected.
        /// </summary>
        public double? LocationLatitude { get; set; }
        public double? LocationLongitude { get; set; }
        public long? CompanyAreaId { get; set; }
        public DateTime? OccurredUtc { get; set; }

        public string? Title { get; set; }
        public string? Description { get; set; }

        public string? AreaOnProperty { get; set; }

        public string? PersonFirstName { get; set; }
        public string? PersonLastName { get; set; }
        public string? PersonPhoneCountryCode { get; set; }
        public string? PersonPhoneNumber { get; set; }
        public IncidentEmploymentStatus PersonEmploymentStatus { get; set; }
        public IncidentHoursAtWorkType HoursAtWork { get; set; }

        /// <summary>
        /// CopyFrom shares the same Manager instance, so an untouched copy passes the != check in
        /// EqualsForEdit.
        /// </summary>
        public IncidentManagerDto? Manager { get; set; }

        public DateTime? ReviewedUtc { get; set; }

        /// <summary>
        /// CopyFrom clones each linked task into a new object, unlike IncidentRisks, whose items
        /// are shared.
        /// </summary>
        public List<LinkedTaskModel> LinkedTasks { get; set; } = new();
        /// <summary>
        /// Only the list is copied by CopyFrom, so a model and its copy hold the same
        /// IncidentRiskModel objects.
        /// </summary>
        public List<IncidentRiskModel> IncidentRisks { get; set; } = new();

        public IncidentAssessmentType AssessmentType { get; set; }
        public DateTime? ExpectedReturnToFullDutiesDate { get; set; }
        public IncidentHowSerious HowSerious { get; set; }
        public int? DaysLost { get; set; }
        public bool IsThisALostTimeInjury { get; set; }

        public string? InvestigationNotes { get; set; }

        public IncidentStatus Status { get; set; }

        public bool IsArchived { get; set; }

        #endregion

        /// <summary>
        /// Builds a separate snapshot by delegating to CopyFrom, so both routes assign the same set
        /// of properties.
        /// </summary>
        public IncidentModel Copy()
        {
            var copy = new IncidentModel();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Overwrites this model from toCopy. toCopy must be non-null, and so must its
        /// IncidentTypes, InjuryTypes, LocationsOnBody, ContributingFactors, Images, LinkedTasks
        /// and IncidentRisks, because ToList and Select throw ArgumentNullException on a null
        /// source. Strings, enums, dates and numbers are assigned directly.
        /// </summary>
        public void CopyFrom(IncidentModel toCopy)
        {
            Id = toCopy.Id;
            // ToList gives this model its own list, so adding or removing a type here leaves
            // toCopy unchanged; the enum items themselves are values.
            IncidentTypes = toCopy.IncidentTypes.ToList();
            OtherIncidentType = toCopy.OtherIncidentType;
            InjuryTypes = toCopy.InjuryTypes.ToList();
            OtherInjuryType = toCopy.OtherInjuryType;
            EquipmentOrAssetType = toCopy.EquipmentOrAssetType;
            VehicleType = toCopy.VehicleType;
            LocationsOnBody = toCopy.LocationsOnBody.ToList();
            EquipmentOrAssetAffectedParts = toCopy.EquipmentOrAssetAffectedParts;
            VehicleAffectedParts = toCopy.VehicleAffectedParts;
            InjurySeverity = toCopy.InjurySeverity;
            EquipmentOrAssetSeverityOrTheft = toCopy.EquipmentOrAssetSeverityOrTheft;
            VehicleSeverityOrTheft = toCopy.VehicleSeverityOrTheft;
            IsNotifiableEvent = toCopy.IsNotifiableEvent;
            ContributingFactors = toCopy.ContributingFactors.ToList();
            OtherContributingFactors = toCopy.OtherContributingFactors;
            OccurredUtc = toCopy.OccurredUtc;
            Title = toCopy.Title;
            Description = toCopy.Description;
            PropertyId = toCopy.PropertyId;
            CompanyId = toCopy.CompanyId;
            // Assigned by reference, so both models point at the same Point object.
            Location = toCopy.Location;
            AreaOnProperty = toCopy.AreaOnProperty;
            PersonFirstName = toCopy.PersonFirstName;
            PersonLastName = toCopy.PersonLastName;
            PersonPhoneCountryCode = toCopy.PersonPhoneCountryCode;
            PersonPhoneNumber = toCopy.PersonPhoneNumber;
            PersonEmploymentStatus = toCopy.PersonEmploymentStatus;
            HoursAtWork = toCopy.HoursAtWork;
            // A new ImageList over a copied list keeps later additions or removals on either side
            // separate.
            Images = new ImageList(toCopy.Images.ToList());
            // EqualsForEdit reads only Files.Added and Files.Removed on the model it is called on,
            // so the pending-change state of this new collection decides whether file edits are
            // seen.
            Files = new TrackedCollection<FileModel>(toCopy.Files);
            DaysLost = toCopy.DaysLost;
            IsThisALostTimeInjury = toCopy.IsThisALostTimeInjury;
            Manager = toCopy.Manager;
            ReviewedUtc = toCopy.ReviewedUtc;
            Status = toCopy.Status;
            IsArchived = toCopy.IsArchived;
            AssessmentType = toCopy.AssessmentType;
            ExpectedReturnToFullDutiesDate = toCopy.ExpectedReturnToFullDutiesDate;
            HowSerious = toCopy.HowSerious;
            InvestigationNotes = toCopy.InvestigationNotes;
            // Each task is rebuilt from TaskId, Name, TaskStatus and HasEditPermission; any other
            // LinkedTaskModel member keeps its default in the copy.
            LinkedTasks = toCopy.LinkedTasks
                .Select(x => new LinkedTaskModel
                {
                    TaskId = x.TaskId,
                    Name = x.Name,
                    TaskStatus = x.TaskStatus,
                    HasEditPermission = x.HasEditPermission
                }).ToList();
            // Shallow copy: setting IsNew or RiskTitle on a risk through one model is visible
            // through the other.
            IncidentRisks = toCopy.IncidentRisks.ToList();
        }

        /// <summary>
        /// Checks each compared field in turn and returns false at the first difference, after
        /// printing its name and both values; it returns true only after every check passes. The
        /// receiver matters, because the file check reads only this model's Files.
        /// </summary>
        public bool EqualsForEdit(IncidentModel other)
        {
            // A null other is never equal.
            if (other is null)
            {
                return false;
            }

            // Order-sensitive: [A, B] against [B, A] returns false, even though the same types are
            // selected.
            if (!IncidentTypes.SequenceEqual(other.IncidentTypes))
            {
                Console.WriteLine($"IncidentTypes: {IncidentTypes} != {other.IncidentTypes}");
                return false;
            }
            if (OtherIncidentType != other.OtherIncidentType)
            {
                Console.WriteLine($"OtherIncidentType: {OtherIncidentType} != {other.OtherIncidentType}");
                return false;
            }
            if (!InjuryTypes.SequenceEqual(other.InjuryTypes))
            {
                Console.WriteLine($"InjuryType: {InjuryTypes} != {other.InjuryTypes}");
                return false;
            }
            if (OtherInjuryType != other.OtherInjuryType)
            {
                Console.WriteLine($"OtherInjuryType: {OtherInjuryType} != {other.OtherInjuryType}");
                return false;
            }
            if (EquipmentOrAssetType != other.EquipmentOrAssetType)
            {
                Console.WriteLine($"EquipmentOrAssetType: {EquipmentOrAssetType} != {other.EquipmentOrAssetType}");
                return false;
            }
            if (VehicleType != other.VehicleType)
            {
                Console.WriteLine($"VehicleType: {VehicleType} != {other.VehicleType}");
                return false;
            }
            if (!LocationsOnBody.SequenceEqual(other.LocationsOnBody))
            {
                Console.WriteLine($"LocationOnBody: {LocationsOnBody} != {other.LocationsOnBody}");
                return false;
            }
            if (EquipmentOrAssetAffectedParts != other.EquipmentOrAssetAffectedParts)
            {
                Console.WriteLine($"EquipmentOrAssetAffectedParts: {EquipmentOrAssetAffectedParts} != {other.EquipmentOrAssetAffectedParts}");
                return false;
            }
            if (VehicleAffectedParts != other.VehicleAffectedParts)
            {
                Console.WriteLine($"VehicleAffectedParts: {VehicleAffectedParts} != {other.VehicleAffectedParts}");
                return false;
            }
            if (InjurySeverity != other.InjurySeverity)
            {
                Console.WriteLine($"InjurySeverity: {InjurySeverity} != {other.InjurySeverity}");
                return false;
            }
            if (EquipmentOrAssetSeverityOrTheft != other.EquipmentOrAssetSeverityOrTheft)
            {
                Console.WriteLine($"EquipmentOrAssetSeverityOrTheft: {EquipmentOrAssetSeverityOrTheft} != {other.EquipmentOrAssetSeverityOrTheft}");
                return false;
            }
            if (VehicleSeverityOrTheft != other.VehicleSeverityOrTheft)
            {
                Console.WriteLine($"VehicleSeverityOrTheft: {VehicleSeverityOrTheft} != {other.VehicleSeverityOrTheft}");
                return false;
            }
            if (IsNotifiableEvent != other.IsNotifiableEvent)
            {
                Console.WriteLine($"IsNotifiableEvent: {IsNotifiableEvent} != {other.IsNotifiableEvent}");
                return false;
            }
            if (!ContributingFactors.SequenceEqual(other.ContributingFactors))
            {
                Console.WriteLine($"ContributingFactors: {ContributingFactors} != {other.ContributingFactors}");
                return false;
            }
            if (OtherContributingFactors != other.OtherContributingFactors)
            {
                Console.WriteLine($"OtherContributingFactors: {OtherContributingFactors} != {other.OtherContributingFactors}");
                return false;
            }
            // DateTime equality compares ticks only, so a one-tick difference is a change while
            // equal ticks with a different Kind are not.
            if (OccurredUtc != other.OccurredUtc)
            {
                Console.WriteLine($"OccurredUtc: {OccurredUtc} != {other.OccurredUtc}");
                return false;
            }
            if (Title != other.Title)
            {
                Console.WriteLine($"Title: {Title} != {other.Title}");
                return false;
            }
            if (Description != other.Description)
            {
                Console.WriteLine($"Description: {Description} != {other.Description}");
                return false;
            }
            if (PropertyId != other.PropertyId)
            {
                Console.WriteLine($"PropertyId: {PropertyId} != {other.PropertyId}");
                return false;
            }
            // Compared with !=; because CopyFrom shares the Point instance, an unchanged location
            // on a copy passes.
            if (Location != other.Location)
            {
                Console.WriteLine($"Location: {Location} != {other.Location}");
                return false;
            }
            if (AreaOnProperty != other.AreaOnProperty)
            {
                Console.WriteLine($"AreaOnProperty: {AreaOnProperty} != {other.AreaOnProperty}");
                return false;
            }
            if (PersonFirstName != other.PersonFirstName)
            {
                Console.WriteLine($"PersonFirstName: {PersonFirstName} != {other.PersonFirstName}");
                return false;
            }
            if (PersonLastName != other.PersonLastName)
            {
                Console.WriteLine($"PersonLastName: {PersonLastName} != {other.PersonLastName}");
                return false;
            }

            // The country code matters only when at least one side has a non-blank number. With
            // codes "+1" and "+44" and both numbers blank, shouldCheck is !(true && true) = false
            // and the check is skipped. If either number is "555", shouldCheck is true and the
            // models differ.
            var shouldCheckPersonPhoneCountryCode = !(string.IsNullOrWhiteSpace(PersonPhoneNumber) && string.IsNullOrWhiteSpace(other.PersonPhoneNumber));
            if (PersonPhoneCountryCode != other.PersonPhoneCountryCode && shouldCheckPersonPhoneCountryCode)
            {
                Console.WriteLine($"PersonPhoneCountryCode: {PersonPhoneCountryCode} != {other.PersonPhoneCountryCode}");
                return false;
            }

            // Compared strictly, so null against "" counts as a change even though the step above
            // treats both as blank.
            if (PersonPhoneNumber != other.PersonPhoneNumber)
            {
                Console.WriteLine($"PersonPhoneNumber: {PersonPhoneNumber} != {other.PersonPhoneNumber}");
                return false;
            }
            if (PersonEmploymentStatus != other.PersonEmploymentStatus)
            {
                Console.WriteLine($"PersonEmploymentStatus: {PersonEmploymentStatus} != {other.PersonEmploymentStatus}");
                return false;
            }
            if (HoursAtWork != other.HoursAtWork)
            {
                Console.WriteLine($"HoursAtWork: {HoursAtWork} != {other.HoursAtWork}");
                return false;
            }
            // Items are compared in order with their own Equals.
            if (!Images.SequenceEqual(other.Images))
            {
                Console.WriteLine($"Images: {Images} != {other.Images}");
                return false;
            }
            // Ignores other.Files entirely. Any pending addition or removal on this model counts
            // as a change, even if the other model somehow holds the same files.
            if (Files.Added.Count > 0 || Files.Removed.Count > 0)
            {
                Console.WriteLine($"Files: {Files.Added.Count} added, {Files.Removed.Count} removed");
                return false;
            }
            // A reference or operator comparison; a Manager shared by CopyFrom passes.
            if (Manager != other.Manager)
            {
                Console.WriteLine($"ManagerId: {Manager} != {other.Manager}");
                return false;
            }
            if (ReviewedUtc != other.ReviewedUtc)
            {
                Console.WriteLine($"ReviewedUtc: {ReviewedUtc} != {other.ReviewedUtc}");
                return false;
            }
            if (AssessmentType != other.AssessmentType)
            {
                Console.WriteLine($"AssessmentType: {AssessmentType} != {other.AssessmentType}");
                return false;
            }
            if (ExpectedReturnToFullDutiesDate != other.ExpectedReturnToFullDutiesDate)
            {
                Console.WriteLine($"ExpectedReturnToFullDutiesDate: {ExpectedReturnToFullDutiesDate} != {other.ExpectedReturnToFullDutiesDate}");
                return false;
            }
            if (HowSerious != other.HowSerious)
            {
                Console.WriteLine($"HowSerious: {HowSerious} != {other.HowSerious}");
                return false;
            }
            if (InvestigationNotes != other.InvestigationNotes)
            {
                Console.WriteLine($"InvestigationNotes: {InvestigationNotes} != {other.InvestigationNotes}");
                return false;
            }
            // Unequal when exactly one list is null, or when both are present and differ item by
            // item in order; two null lists count as equal. The "is null" tests bind tighter than
            // !=, making the second clause an exclusive-or of the two null checks.
            if ((LinkedTasks is not null && other.LinkedTasks is not null && !LinkedTasks.SequenceEqual(other.LinkedTasks))
                || (LinkedTasks is null != (other.LinkedTasks is null)))
            {
                Console.WriteLine($"LinkedTasks: {LinkedTasks} != {other.LinkedTasks}");
                return false;
            }
            // Skipped only when both lists are null. If this list is null and the other is not,
            // the models differ. IncidentRiskModel has no Equals override, so items match only
            // when they are the same objects, as after CopyFrom. A null other.IncidentRisks with a
            // non-null list here makes SequenceEqual throw ArgumentNullException. The log
            // serializes both lists to JSON so their contents are readable.
            if (IncidentRisks is not null || other.IncidentRisks is not null)
            {
                if (IncidentRisks is null || !IncidentRisks.SequenceEqual(other.IncidentRisks))
                {
                    Console.WriteLine($"IncidentRiskLinks: {JsonConvert.SerializeObject(IncidentRisks)} != {JsonConvert.SerializeObject(other.IncidentRisks)}");
                    return false;
                }
            }
            if (Status != other.Status)
            {
                Console.WriteLine($"Status: {Status} != {other.Status}");
                return false;
            }
            if (IsArchived != other.IsArchived)
            {
                Console.WriteLine($"IsArchived: {IsArchived} != {other.IsArchived}");
                return false;
            }
            // Nullable comparison: null against 0 days counts as a change.
            if (DaysLost != other.DaysLost)
            {
                Console.WriteLine($"DaysLost: {DaysLost} != {other.DaysLost}");
                return false;
            }
            if (IsThisALostTimeInjury != other.IsThisALostTimeInjury)
            {
                Console.WriteLine($"IsThisALostTimeInjury: {IsThisALostTimeInjury} != {other.IsThisALostTimeInjury}");
                return false;
            }
            
            // Reached only when every check above has passed.
            Console.WriteLine("Incidents are equal for edit");
            return true;
        }
    }
}
