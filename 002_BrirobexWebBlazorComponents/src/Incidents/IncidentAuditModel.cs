/*
 * Turns two consecutive audit snapshots of an incident into the history entries shown for the
 * newer one. Create passes lifecycle events (reported, archived, unarchived, deleted, reminder
 * sent) straight to a single entry. Any other edit is diffed against the previous snapshot. A
 * status change and a manager change each get their own entry, and all other field differences are
 * gathered into one "Edited" entry. The Add…Changes helpers each append at most one Change,
 * sometimes a group of nested Changes, to a shared list, so their call order in GetChanges sets
 * both the detail order and the order of titles in the summary.
 */
using Resource = Brirobex.WebBlazor.Components.Resources.Resource;
namespace Brirobex.WebBlazor.Components.Incidents
{
    using Newtonsoft.Json;
    using BriroBex.Portable.Common.EnumExtensions;
    using Portable.Dtos.Enums;
    using Portable.Dtos.Extensions;
    using Portable.Dtos.Incidents;

    /// <summary>
    /// One row of incident history: a localized heading, a one-line summary, the snapshot it came
    /// from, and optional field-level detail. Instances are only built through Create.
    /// </summary>
    public class IncidentAuditModel
    {
        /// <summary>
        /// Starts false and is never read or written inside this class, so it is display state
        /// owned by whoever shows the entry.
        /// </summary>
        public bool IsDialogOpen { get; set; }
        public string ChangeTitle { get; set; }
        public string ChangeSummary { get; set; }
        public IncidentAuditDto Dto { get; set; }
        /// <summary>
        /// Entries built without an initializer keep the empty default list and report false. These
        /// are the lifecycle entries, the bare Edited fallback and Unassigned.
        /// </summary>
        public bool HasChanges => Changes.Count > 0;
        public List<Change> Changes { get; set; } = new();

        /// <summary>
        /// Private, so every entry comes from Create. Changes is filled afterwards through object
        /// initializers where detail exists.
        /// </summary>
        private IncidentAuditModel(IncidentAuditDto dto, string title, string summary)
        {
            Dto = dto;
            ChangeTitle = title;
            ChangeSummary = summary;
        }

        /// <summary>
        /// previousDto is only read when EditType is not one of the five lifecycle values. In that
        /// case it must be non-null, because its StateDto is dereferenced.
        /// </summary>
        public static List<IncidentAuditModel> Create(IncidentAuditDto dto, IncidentAuditDto previousDto)
        {
            return GetAudits(dto, previousDto);
        }

        private static List<IncidentAuditModel> GetAudits(IncidentAuditDto dto, IncidentAuditDto previousDto)
        {
            // Each lifecycle event yields exactly one entry with an empty Changes list. The values
            // are distinct, so the order of these checks does not affect the result.
            if (dto.EditType == EditType.Reported)
                return [new IncidentAuditModel(dto, Resource.ReportedBy, "")];
            if (dto.EditType == EditType.Archived)
                return [new IncidentAuditModel(dto, Resource.ArchivedBy, "")];
            // The summary names the restored status when the snapshot carries state; without state
            // it is empty.
            if (dto.EditType == EditType.Unarchived)
                return [new IncidentAuditModel(dto, Resource.Unarchived, dto.StateDto is null ? "" : string.Format(Resource.UnarchivedToX, dto.StateDto.Status.GetLocalizedDescription()))];
            if (dto.EditType == EditType.Deleted)
                return [new IncidentAuditModel(dto, Resource.Deleted, "")];
            if (dto.EditType == EditType.ReminderSent)
                return [new IncidentAuditModel(dto, Resource.ReminderSent, "")];
    
            // Every other EditType is treated as an edit and diffed against the previous snapshot.
            return GetEditAudits(dto, previousDto);
        }

        private static List<IncidentAuditModel> GetEditAudits(IncidentAuditDto dto, IncidentAuditDto previousDto)
        {
            // Without both states nothing can be compared, so a bare Edited entry with an empty
            // summary stands in for the whole edit.
            if (dto.StateDto is null || previousDto.StateDto is null)
                return [new IncidentAuditModel(dto, Resource.Edited, "")];

            var audits = new List<IncidentAuditModel>();

            // Status gets its own entry instead of joining the Edited list. For example, a move
            // from one status to another yields a StatusUpdated entry whose summary is FromXToY
            // filled with the two localized descriptions, plus one matching Change.
            if (dto.StateDto.Status != previousDto.StateDto.Status)
            {
                audits.Add(new IncidentAuditModel(dto, Resource.StatusUpdated,
                    string.Format(Resource.FromXToY, previousDto.StateDto.Status.GetLocalizedDescription(), dto.StateDto.Status.GetLocalizedDescription()))
                {
                    Changes =
                    [
                        new Change(Resource.Status, previousDto.StateDto.Status.GetLocalizedDescription(), dto.StateDto.Status.GetLocalizedDescription())
                    ]
                });
            }

            // Only the ids are compared; the manager names are used solely for display text.
            if (dto.StateDto.ManagerId != previousDto.StateDto.ManagerId)
            {
                // A non-null new id gives an Assigned entry with an Owner Change. The old value of
                // that Change is the previous name, which may be null if nobody was assigned
                // before. A null id gives an Unassigned entry naming the previous manager, with no
                // Changes.
                audits.Add(dto.StateDto.ManagerId is not null
                    ? new IncidentAuditModel(dto, Resource.Assigned, string.Format(Resource.AssignedToX, dto.StateDto.ManagerName))
                    {
                        Changes =
                        [
                            new Change(Resource.Owner, previousDto.StateDto.ManagerName, dto.StateDto.ManagerName)
                        ]
                    }
                    : new IncidentAuditModel(dto, Resource.Unassigned, string.Format(Resource.UnassignedFromX, previousDto.StateDto.ManagerName)));
            }


            // If status or manager already produced an entry and no other field differs, no Edited
            // entry is added. Otherwise one is appended, even with an empty list, so an edit
            // always yields at least one entry. For example, a title change plus a new manager
            // returns Assigned and then Edited with the summary "Title".
            var changes = GetChanges(dto, previousDto);
            if (changes.Count == 0 && audits.Count > 0)
                return audits;

            var summary = GetChangesString(changes);
            audits.Add(new IncidentAuditModel(dto, Resource.Edited, summary) { Changes = changes});

            return audits;
        }

        /// <summary>
        /// Builds a readable list of change titles. For example, three changes titled Title,
        /// Description and Files give "Title, Description" from the join, then the localized And
        /// word and "Files" are appended.
        /// </summary>
        private static string GetChangesString(List<Change> changes)
        {
            var changeTitles = changes.Select(c => c.Title).ToList();

            // With one change, Take(0) yields an empty string, which the else branch replaces with
            // the single title. With none, Take(-1) also yields nothing, so the result stays
            // empty.
            var result = string.Join(", ", changeTitles.Take(changes.Count - 1));
            if (changes.Count > 1)
                result += " " +Resource.And+ " " + changeTitles.Last();
            else if (changes.Count == 1)
                result = changeTitles.Last();

            return result;
        }

        /// <summary>
        /// Each check appends to the same list in a fixed sequence. Moving a call reorders both the
        /// detail rows and the titles in the Edited summary.
        /// </summary>
        private static List<Change> GetChanges(IncidentAuditDto dto, IncidentAuditDto previousDto)
        {
            var changes = new List<Change>();

            // Plain string fields are compared with ordinal string equality, so null and empty
            // count as different.
            if (dto.StateDto.Title != previousDto.StateDto.Title)
            {
                changes.Add(new Change(Resource.Title, previousDto.StateDto.Title, dto.StateDto.Title));
            }
            if (dto.StateDto.Description != previousDto.StateDto.Description)
            {
                changes.Add(new Change(Resource.Description, previousDto.StateDto.Description, dto.StateDto.Description));
            }

            AddDaysLostChanges(dto, previousDto, changes);

            // Property and company are compared by id but shown by name. The displayed names may
            // therefore be the same even when a change is recorded.
            if (dto.StateDto.PropertyId != previousDto.StateDto.PropertyId)
            {
                changes.Add(new Change(Resource.Property, previousDto.StateDto.PropertyName, dto.StateDto.PropertyName));
            }

            if (dto.StateDto.CompanyId != previousDto.StateDto.CompanyId)
            {
                changes.Add(new Change(Resource.Company, previousDto.StateDto.CompanyName, dto.StateDto.CompanyName));
            }

            AddAffectedPersonChanges(dto, previousDto, changes);
            AddHowSeriousChanges(dto, previousDto, changes);
            AddFilesChanges(dto, previousDto, changes);

            // Both values use the same pattern with current-culture month names and AM/PM
            // designators. They are shown as stored, with no time-zone conversion.
            if (dto.StateDto.IncidentOccurredUtc != previousDto.StateDto.IncidentOccurredUtc)
            {
                changes.Add(new Change(Resource.Time,
                    previousDto.StateDto.IncidentOccurredUtc.ToString("dd MMM yyyy h:mm tt"),
                    dto.StateDto.IncidentOccurredUtc.ToString("dd MMM yyyy h:mm tt")));
            }

            AddClassificationChanges(dto, previousDto, changes);

            // SequenceEqual is order-sensitive, so the same factors in a different order count as
            // a change.
            var contributingFactorsChanged = !dto.StateDto.ContributingFactors.SequenceEqual(previousDto.StateDto.ContributingFactors);
            if (contributingFactorsChanged)
            {
                changes.Add(new Change(Resource.ContributingFactors,
                    previousDto.StateDto.GetContributingFactorsString(type => type.GetLocalizedDescription()),
                    dto.StateDto.GetContributingFactorsString(type => type.GetLocalizedDescription())));
            }

            AddLocationChanges(dto, previousDto, changes);

            if (dto.StateDto.InvestigationNotes != previousDto.StateDto.InvestigationNotes)
            {
                changes.Add(new Change(Resource.InvestigationNotes,
                    previousDto.StateDto.InvestigationNotes,
                    dto.StateDto.InvestigationNotes));
            }

            AddManagementActionsChanges(dto, previousDto, changes);
            AddLinkedRiskChanges(dto, previousDto, changes);

            return changes;
        }

        /// <summary>
        /// Both lists are sorted by NumberAndTitle before comparing, so reordering alone is not a
        /// change. Elements are compared as whole tuples, so a different Id with the same text
        /// still counts.
        /// </summary>
        private static void AddLinkedRiskChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            var risksChanged = !dto.StateDto.Risks
                .OrderBy(r => r.Item2)
                .SequenceEqual(previousDto.StateDto.Risks.OrderBy(r => r.Item2));
            if (risksChanged)
            {
                changes.Add(new Change(Resource.Risks,
                    GetLinkedRisksString(previousDto.StateDto.Risks),
                    GetLinkedRisksString(dto.StateDto.Risks)));
            }
        }

        /// <summary>
        /// An empty list shows the NotRisksLinked text. Otherwise the list uses the same sort as
        /// the comparison, so old and new values line up.
        /// </summary>
        private static string GetLinkedRisksString(List<(long? Id, string NumberAndTitle)> risks)
        {
            if (risks.Count == 0)
                return Resource.NoRisksLinked;

            return String.Join(", ", risks.OrderBy(r => r.Item2).Select(r => r.NumberAndTitle));
        }

        /// <summary>
        /// The early return keeps an empty group out of the list. Past it, the Days Lost group
        /// holds one to three children, one for each field that differs.
        /// </summary>
        private static void AddDaysLostChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            if (dto.StateDto.ExpectedReturnToFullDutiesDate == previousDto.StateDto.ExpectedReturnToFullDutiesDate
                && dto.StateDto.DaysLost == previousDto.StateDto.DaysLost
                && dto.StateDto.IsThisALostTimeInjury == previousDto.StateDto.IsThisALostTimeInjury)
                return;

            var daysLostChanges = new List<Change>();

            if (dto.StateDto.DaysLost != previousDto.StateDto.DaysLost)
            {
                // A null DaysLost is shown as the not-a-lost-time-injury text. For example, going
                // from null to 5 days records that text as the old value and "5" as the new one.
                daysLostChanges.Add(new Change(Resource.HowManyDaysLostPrompt,
                    (previousDto.StateDto.DaysLost?.ToString() ?? Resource.NotALostTimeInjury),
                    (dto.StateDto.DaysLost?.ToString() ?? Resource.NotALostTimeInjury)));
            }

            if (dto.StateDto.ExpectedReturnToFullDutiesDate != previousDto.StateDto.ExpectedReturnToFullDutiesDate)
            {
                // A null date stays null as the displayed value rather than being replaced with
                // placeholder text.
                daysLostChanges.Add(new Change(Resource.ExpectedReturnToFullDuties,
                    (previousDto.StateDto.ExpectedReturnToFullDutiesDate?.ToString("dd MMM yyyy")),
                    (dto.StateDto.ExpectedReturnToFullDutiesDate?.ToString("dd MMM yyyy"))));
            }

            if (dto.StateDto.IsThisALostTimeInjury != previousDto.StateDto.IsThisALostTimeInjury)
            {
                daysLostChanges.Add(new Change(Resource.LostTimeInjuryPrompt,
                    previousDto.StateDto.IsThisALostTimeInjury ? Resource.Yes : Resource.No, 
                    dto.StateDto.IsThisALostTimeInjury ? Resource.Yes : Resource.No));
            }

            // The group is always titled DaysLost, even when only the return date or the lost-time
            // flag changed.
            changes.Add(new Change(Resource.DaysLost, daysLostChanges));
        }

        private static void AddAffectedPersonChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            // Each flag is computed once and used twice: together to decide whether the group is
            // needed, and one by one to pick its children.
            var hoursAtWorkChanged = dto.StateDto.HoursAtWork != previousDto.StateDto.HoursAtWork;
            var employmentStatusChanged = dto.StateDto.PersonEmploymentStatus != previousDto.StateDto.PersonEmploymentStatus;
            var firstNameChanged = dto.StateDto.PersonFirstName != previousDto.StateDto.PersonFirstName;
            var lastNameChanged = dto.StateDto.PersonLastName != previousDto.StateDto.PersonLastName;
            var phoneNumberChanged = dto.StateDto.PersonPhoneNumber != previousDto.StateDto.PersonPhoneNumber;
            var needsAssessmentChanged = dto.StateDto.NeedsAssessment != previousDto.StateDto.NeedsAssessment;

            if (hoursAtWorkChanged || employmentStatusChanged || firstNameChanged || lastNameChanged || phoneNumberChanged || needsAssessmentChanged)
            {
                // Children are added in a fixed order (first name, last name, phone, employment
                // status, hours, needs assessment), and only for fields that differ.
                var personChanges = new List<Change>();

                if (firstNameChanged)
                {
                    personChanges.Add(new Change(Resource.FirstName, previousDto.StateDto.PersonFirstName, dto.StateDto.PersonFirstName));
                }
                if (lastNameChanged)
                {
                    personChanges.Add(new Change(Resource.LastName, previousDto.StateDto.PersonLastName, dto.StateDto.PersonLastName));
                }
                if (phoneNumberChanged)
                {
                    personChanges.Add(new Change(Resource.PhoneNumber, previousDto.StateDto.PersonPhoneNumber, dto.StateDto.PersonPhoneNumber));
                }
                if (employmentStatusChanged)
                {
                    personChanges.Add(new Change(Resource.EmploymentStatus, previousDto.StateDto.PersonEmploymentStatus.GetLocalizedDescription(), dto.StateDto.PersonEmploymentStatus.GetLocalizedDescription()));
                }
                if (hoursAtWorkChanged)
                {
                    personChanges.Add(new Change(Resource.HoursOfWork, previousDto.StateDto.HoursAtWork.GetLocalizedDescription(), dto.StateDto.HoursAtWork.GetLocalizedDescription()));
                }
                if (needsAssessmentChanged)
                {
                    personChanges.Add(new Change(Resource.AffectedPersonRequirements, previousDto.StateDto.NeedsAssessment.GetLocalizedDescription(), dto.StateDto.NeedsAssessment.GetLocalizedDescription()));
                }

                changes.Add(new Change(Resource.AffectedPerson, personChanges));
            }
        }

        /// <summary>
        /// Wraps the single field in a one-child group, so it shows under the Potential Severity
        /// heading like the other grouped sections.
        /// </summary>
        private static void AddHowSeriousChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            if (dto.StateDto.HowSerious != previousDto.StateDto.HowSerious)
            {
                changes.Add(new Change(Resource.PotentialSeverity, new List<Change>
                {
                    new Change(Resource.HowSerious, previousDto.StateDto.HowSerious.GetLocalizedDescription(), dto.StateDto.HowSerious.GetLocalizedDescription())
                }));
            }
        }

        /// <summary>
        /// Detection rests on the two counts alone. For example, 2 images and 3 files becoming 4
        /// images and 3 files records "2 images, 3 files" → "4 images, 3 files".
        /// </summary>
        private static void AddFilesChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            if (dto.StateDto.ImagesCount != previousDto.StateDto.ImagesCount || dto.StateDto.FilesCount != previousDto.StateDto.FilesCount)
            {
                changes.Add(new Change(Resource.Files, $"{previousDto.StateDto.ImagesCount} images, {previousDto.StateDto.FilesCount} files", $"{dto.StateDto.ImagesCount} images, {dto.StateDto.FilesCount} files"));
            }
        }

        private static void AddClassificationChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            // This combined test only decides whether a Types group is added. Each field is tested
            // again below to choose the group's children. A field added here without a matching
            // check below would give an empty group.
            var typeChanged = !dto.StateDto.IncidentTypes.SequenceEqual(previousDto.StateDto.IncidentTypes)
                              || dto.StateDto.OtherIncidentType != previousDto.StateDto.OtherIncidentType
                              || !dto.StateDto.InjuryTypes.SequenceEqual(previousDto.StateDto.InjuryTypes)
                              || dto.StateDto.OtherInjuryType != previousDto.StateDto.OtherInjuryType
                              || dto.StateDto.EquipmentOrAssetType != previousDto.StateDto.EquipmentOrAssetType
                              || dto.StateDto.VehicleType != previousDto.StateDto.VehicleType
                              || !dto.StateDto.LocationsOnBody.SequenceEqual(previousDto.StateDto.LocationsOnBody)
                              || dto.StateDto.EquipmentOrAssetAffectedParts != previousDto.StateDto.EquipmentOrAssetAffectedParts
                              || dto.StateDto.VehicleAffectedParts != previousDto.StateDto.VehicleAffectedParts
                              || dto.StateDto.InjurySeverity != previousDto.StateDto.InjurySeverity
                              || dto.StateDto.EquipmentOrAssetSeverityOrTheft != previousDto.StateDto.EquipmentOrAssetSeverityOrTheft
                              || dto.StateDto.VehicleSeverityOrTheft != previousDto.StateDto.VehicleSeverityOrTheft
                              || dto.StateDto.IsNotifiableEvent != previousDto.StateDto.IsNotifiableEvent;
            if (typeChanged)
            {
                var typeChanges = new List<Change>();

                // The type list and its free-text "other" value share one child, whose text comes
                // from GetIncidentTypeString. Either one differing rewrites the whole line.
                if (!dto.StateDto.IncidentTypes.SequenceEqual(previousDto.StateDto.IncidentTypes) || previousDto.StateDto.OtherIncidentType != dto.StateDto.OtherIncidentType)
                {
                    typeChanges.Add(new Change(Resource.TypeOfIncident, previousDto.StateDto.GetIncidentTypeString(type => type.GetLocalizedDescription()), dto.StateDto.GetIncidentTypeString(type => type.GetLocalizedDescription())));
                }
                if (!dto.StateDto.InjuryTypes.SequenceEqual(previousDto.StateDto.InjuryTypes) || dto.StateDto.OtherInjuryType != previousDto.StateDto.OtherInjuryType)
                {
                    typeChanges.Add(new Change(Resource.TypeOfInjury, previousDto.StateDto.GetInjuryTypeString(inj => inj.GetLocalizedDescription()), dto.StateDto.GetInjuryTypeString(inj => inj.GetLocalizedDescription())));
                }
                if (previousDto.StateDto.EquipmentOrAssetType != dto.StateDto.EquipmentOrAssetType)
                {
                    typeChanges.Add(new Change(Resource.WhatEquipmentAssetWasAffected, previousDto.StateDto.EquipmentOrAssetType, dto.StateDto.EquipmentOrAssetType));
                }
                if (previousDto.StateDto.VehicleType != dto.StateDto.VehicleType)
                {
                    typeChanges.Add(new Change(Resource.WhatVehicleWasAffected, previousDto.StateDto.VehicleType, dto.StateDto.VehicleType));
                }
                // Body locations are compared in order, like the other lists here.
                if (!dto.StateDto.LocationsOnBody.SequenceEqual(previousDto.StateDto.LocationsOnBody))
                {
                    typeChanges.Add(new Change(Resource.LocationOfInjury, previousDto.StateDto.GetLocationsOnBodyString(loc => loc.GetLocalizedDescription()), dto.StateDto.GetLocationsOnBodyString(loc => loc.GetLocalizedDescription())));
                }
                if (previousDto.StateDto.EquipmentOrAssetAffectedParts != dto.StateDto.EquipmentOrAssetAffectedParts)
                {
                    typeChanges.Add(new Change(Resource.WhatPartOfTheEquipmentAssetsWasAffected, previousDto.StateDto.EquipmentOrAssetAffectedParts, dto.StateDto.EquipmentOrAssetAffectedParts));
                }
                if (previousDto.StateDto.VehicleAffectedParts != dto.StateDto.VehicleAffectedParts)
                {
                    typeChanges.Add(new Change(Resource.WhatPartOfTheVehicleWasAffected, previousDto.StateDto.VehicleAffectedParts, dto.StateDto.VehicleAffectedParts));
                }
                if (previousDto.StateDto.InjurySeverity != dto.StateDto.InjurySeverity)
                {
                    typeChanges.Add(new Change(Resource.HowSevereWasTheInjury, previousDto.StateDto.InjurySeverity.GetLocalizedDescription(), dto.StateDto.InjurySeverity.GetLocalizedDescription()));
                }
                // The equipment and vehicle damage rows share the WhatTypeOfDamageTheft title, so
                // if both changed the group holds two children with the same heading.
                if (previousDto.StateDto.EquipmentOrAssetSeverityOrTheft != dto.StateDto.EquipmentOrAssetSeverityOrTheft)
                {
                    typeChanges.Add(new Change(Resource.WhatTypeOfDamageTheft, previousDto.StateDto.EquipmentOrAssetSeverityOrTheft.GetLocalizedDescription(), dto.StateDto.EquipmentOrAssetSeverityOrTheft.GetLocalizedDescription()));
                }
                if (previousDto.StateDto.VehicleSeverityOrTheft != dto.StateDto.VehicleSeverityOrTheft)
                {
                    typeChanges.Add(new Change(Resource.WhatTypeOfDamageTheft, previousDto.StateDto.VehicleSeverityOrTheft.GetLocalizedDescription(), dto.StateDto.VehicleSeverityOrTheft.GetLocalizedDescription()));
                }
                if (previousDto.StateDto.IsNotifiableEvent != dto.StateDto.IsNotifiableEvent)
                {
                    typeChanges.Add(new Change(Resource.IsNotifiableEvent, previousDto.StateDto.IsNotifiableEvent ? Resource.Yes : Resource.No, dto.StateDto.IsNotifiableEvent ? Resource.Yes : Resource.No));
                }

                changes.Add(new Change(Resource.Types, typeChanges));
            }
        }

        /// <summary>
        /// As with Days Lost, the early return avoids adding an empty Location group.
        /// </summary>
        private static void AddLocationChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            if (dto.StateDto.LocationOnFarm == previousDto.StateDto.LocationOnFarm
                && dto.StateDto.Lat == previousDto.StateDto.Lat
                && dto.StateDto.Lng == previousDto.StateDto.Lng)
                return;

            var locationChanges = new List<Change>();

            if (dto.StateDto.LocationOnFarm != previousDto.StateDto.LocationOnFarm)
            {
                locationChanges.Add(new Change(Resource.IncidentArea, 
                    previousDto.StateDto.LocationOnFarm, 
                    dto.StateDto.LocationOnFarm));
            }

            // Latitude and longitude are reported as one combined child, so a change to either
            // shows both coordinates.
            if (dto.StateDto.Lat != previousDto.StateDto.Lat
                || dto.StateDto.Lng != previousDto.StateDto.Lng)
            {
                locationChanges.Add(new Change(Resource.LocationOfIncident, 
                    GetLatLongString(previousDto.StateDto), 
                    GetLatLongString(dto.StateDto)));
            }

            changes.Add(new Change(Resource.Location, locationChanges));
        }

        /// <summary>
        /// Only Lat decides whether coordinates are shown. For example, Lat 1.5 and Lng 2.5 give
        /// "lat:1.5, long:2.5", with numbers formatted by the current culture.
        /// </summary>
        private static string GetLatLongString(IncidentAuditStateDto stateDto)
        {
            if (!stateDto.Lat.HasValue)
                return Resource.NotSet;

            return "lat:" + stateDto.Lat + ", long:" + stateDto.Lng;
        }

        private static void AddManagementActionsChanges(IncidentAuditDto dto, IncidentAuditDto previousDto, List<Change> changes)
        {
            // Comparing the serialized JSON checks every task's values and their order in one
            // step. A null list is treated as empty only when building the display lines.
            if (JsonConvert.SerializeObject(dto.StateDto.LinkedTasks) != JsonConvert.SerializeObject(previousDto.StateDto.LinkedTasks))
            {
                var previousLines = GetCheckboxLines(previousDto.StateDto.LinkedTasks ?? new());
                var currentLines = GetCheckboxLines(dto.StateDto.LinkedTasks ?? new());
                changes.Add(new Change(Resource.LinkedTasks, previousLines, currentLines));
            }
        }

        /// <summary>
        /// Produces one line per task in input order, for example "Label - " followed by the
        /// localized Done or to-do text.
        /// </summary>
        private static List<string> GetCheckboxLines(List<(long Id, string Label, bool IsChecked)> checkboxes)
        {
            return checkboxes.Select(c =>
            {
                var isChecked = c.IsChecked ? Resource.Done : Resource.TaskStatusToDo;
                return c.Label + " - " + isChecked;
            }).ToList();
        }
    }
}
