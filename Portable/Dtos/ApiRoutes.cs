/*
 * Builds the relative route text for each back-end call, grouped into nested static classes by
 * area. The two Accounts routes are constants; the rest are methods that interpolate their
 * arguments into a path and, for some, a query. Search text, auth codes and file paths pass
 * through Escape, while ids and counts are written as integers, enum values by name, bools as True
 * or False, and null nullable values as empty text. Several pairs, such as a Get and an Update,
 * give identical text for the same arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Enums.Risk;

namespace Portable.Dtos;

/// <summary>
/// The back end's api routes, relative to "api/" (HttpService puts that prefix in front).
/// </summary>
public static class ApiRoutes
{
    /// <summary>
    /// Turns null into empty text, then percent-encodes every character outside the unreserved set,
    /// e.g. "a b&amp;c/d" gives "a%20b%26c%2Fd", so a value can neither split a path segment nor
    /// start a new query parameter.
    /// </summary>
    private static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);

    /// <summary>
    /// Constants, unlike the other routes, so they are compile-time values usable in attribute
    /// arguments or switch cases.
    /// </summary>
    public static class Accounts
    {
        public const string IsEmailAvailable = "accounts/email-available";
        public const string Register = "accounts/register";
    }

    public static class Auth
    {
        public static string ResetPassword() => "auth/reset-password";
    }

    public static class SsoAuth
    {
        /// <summary>
        /// Enum arguments are written by name through ToString, so renaming an enum member changes
        /// both the path segment and the return value; neither is escaped.
        /// </summary>
        public static string Login(SsoProvider provider, SsoReturn ssoReturn) => $"sso/{provider}/login?return={ssoReturn}";
        public static string Register(SsoProvider provider, SsoReturn ssoReturn) => $"sso/{provider}/register?return={ssoReturn}";
        /// <summary>
        /// The auth code is escaped so that a '/' or '?' inside it stays within this one path
        /// segment; the provider is written by name.
        /// </summary>
        public static string PreUserRegister(SsoProvider provider, long preUserId, string authCode) =>
            $"sso/{provider}/pre-users/{preUserId}/{Escape(authCode)}";
    }

    public static class ClaimableProperties
    {
        public static string AnyClaimableProperties() => "claimable-properties/any";
        public static string ClaimProperties() => "claimable-properties/claim";
        public static string GetClaimableProperties() => "claimable-properties";
    }

    public static class Companies
    {
        /// <summary>
        /// A bool formats as "True" or "False" here, e.g. includeDeleted false gives
        /// "companies/available?includeDeleted=False", unlike UrlStringBuilder, which writes lower
        /// case.
        /// </summary>
        public static string CheckCompanyAvailable(bool includeDeleted) => $"companies/available?includeDeleted={includeDeleted}";
        public static string CreateCompany() => "companies/create";
        /// <summary>
        /// A null search text becomes an empty searchText value through Escape; maxItems is written
        /// as its decimal digits and the flag as True or False.
        /// </summary>
        public static string SearchCompanies(string searchText, int maxItems, bool includeOsiCompanies) =>
            $"companies/search?searchText={Escape(searchText)}&maxItems={maxItems}&includeOsiCompanies={includeOsiCompanies}";
        public static string GetAdminJobTitles(long companyId) => $"companies/{companyId}/admins/job-titles";
        public static string GetAdmins(long companyId) => $"companies/{companyId}/admins";
        /// <summary>
        /// Returns the same text as GetAdmins for the same company, so the two differ only in how
        /// callers use them.
        /// </summary>
        public static string UpdateAdmins(long companyId) => $"companies/{companyId}/admins";
        public static string GetAutoCheckoutWithEtdConfig(long companyId) => $"companies/{companyId}/auto-checkout-etd";
        /// <summary>
        /// Same text as GetAutoCheckoutWithEtdConfig.
        /// </summary>
        public static string UpdateAutoCheckoutWithEtdConfig(long companyId) => $"companies/{companyId}/auto-checkout-etd";
        public static string GetCompanyIncidents(long companyId) => $"companies/{companyId}/incidents";
        /// <summary>
        /// Archive routes add one segment to the live list path: companyId 5 gives
        /// "companies/5/incidents/archive".
        /// </summary>
        public static string GetCompanyIncidentsArchive(long companyId) => $"companies/{companyId}/incidents/archive";
        public static string GetCompanyJobs(long companyId) => $"companies/{companyId}/jobs";
        /// <summary>
        /// Same text as GetCompanyJobs.
        /// </summary>
        public static string UpdateCompanyJobs(long companyId) => $"companies/{companyId}/jobs";
        public static string GetCompanyLogo(long companyId) => $"companies/{companyId}/logo";
        public static string GetCompanyName(long companyId) => $"companies/{companyId}/name";
        public static string GetCompanySettings(long companyId) => $"companies/{companyId}/settings";
        /// <summary>
        /// Same text as GetCompanySettings.
        /// </summary>
        public static string UpdateCompanySettings(long companyId) => $"companies/{companyId}/settings";
        public static string GetPropertyGroups(long companyId) => $"companies/{companyId}/property-groups";
        public static string GetProxyCompany(long companyId) => $"companies/{companyId}/proxy";
        public static string GetVisitors(long companyId) => $"companies/{companyId}/visitors";
        public static string GetVisitorsCount(long companyId) => $"companies/{companyId}/visitors/count";
    }

    /// <summary>
    /// Whether named invitingCompanyId, forCompanyId or companyId, the first id fills the same
    /// segment, so every route here starts with "companies/{id}/contractors".
    /// </summary>
    public static class CompanyContractors
    {
        public static string AcceptContractorInvite(long invitingCompanyId) => $"companies/{invitingCompanyId}/contractors/accept-invite";
        public static string CreateContractor(long invitingCompanyId) => $"companies/{invitingCompanyId}/contractors";
        public static string DeleteContractor(long companyId, long contractorId) => $"companies/{companyId}/contractors/{contractorId}";
        /// <summary>
        /// Same text as DeleteContractor for the same two ids.
        /// </summary>
        public static string GetContractor(long companyId, long contractorId) => $"companies/{companyId}/contractors/{contractorId}";
        public static string GetContractors(long companyId) => $"companies/{companyId}/contractors";
        public static string GetDocuments(long companyId, long contractorId) => $"companies/{companyId}/contractors/{contractorId}/documents";
        public static string InviteContractor(long companyId) => $"companies/{companyId}/contractors/invite";
        /// <summary>
        /// Escapes the search text, e.g. company 3, "a b" and 10 give
        /// "companies/3/contractors/available?searchText=a%20b&amp;maxItems=10".
        /// </summary>
        public static string SearchAvailableContractorCompanies(long forCompanyId, string searchText, int maxItems) =>
            $"companies/{forCompanyId}/contractors/available?searchText={Escape(searchText)}&maxItems={maxItems}";
        public static string UpdateStatus(long companyId, long contractorId) => $"companies/{companyId}/contractors/{contractorId}/status";
    }

    /// <summary>
    /// Each single-member route takes a membershipId for its last id segment; RemoveCompanyMember
    /// and UpdateCompanyMember give the same text.
    /// </summary>
    public static class CompanyMembers
    {
        public static string ApproveRequest(long companyId, long membershipId) => $"companies/{companyId}/members/{membershipId}/approve";
        public static string DenyRequest(long companyId, long membershipId) => $"companies/{companyId}/members/{membershipId}/deny";
        public static string GetCompanyMembers(long companyId) => $"companies/{companyId}/members";
        public static string GetCompanyMembersForTable(long companyId) => $"companies/{companyId}/members/table";
        public static string InviteCompanyMember(long companyId) => $"companies/{companyId}/members/invite";
        public static string RemoveCompanyMember(long companyId, long membershipId) => $"companies/{companyId}/members/{membershipId}";
        public static string ResendInvite(long companyId, long membershipId) => $"companies/{companyId}/members/{membershipId}/resend-invite";
        public static string UpdateCompanyMember(long companyId, long membershipId) => $"companies/{companyId}/members/{membershipId}";
    }

    /// <summary>
    /// Company-wide risk routes; paging and filters are not put into these paths, unlike
    /// PropertyRisks.GetRisks.
    /// </summary>
    public static class CompanyRisks
    {
        public static string GetAllPropertiesUserCanManageRisks(long companyId) => $"companies/{companyId}/risks/properties";
        public static string GetPaginatedDismissedRiskSummary(long companyId) => $"companies/{companyId}/risks/dismissed";
        public static string GetPaginatedRiskSummary(long companyId) => $"companies/{companyId}/risks/summary";
        public static string GetPropertiesForRiskCopy(long companyId) => $"companies/{companyId}/risks/copy-properties";
    }

    public static class Countries
    {
        public static string GetCountries() => "countries";
    }

    /// <summary>
    /// Every incident route starts at "incidents" and takes no company or property id; GetIncident
    /// and UpdateIncident give the same text.
    /// </summary>
    public static class Incidents
    {
        public static string ArchiveIncident(long incidentId) => $"incidents/{incidentId}/archive";
        public static string CreateIncident() => "incidents";
        public static string GetIncident(long incidentId) => $"incidents/{incidentId}";
        /// <summary>
        /// Paging goes in the query: incident 4 with skip 20 and take 10 gives
        /// "incidents/4/audits?skip=20&amp;take=10".
        /// </summary>
        public static string GetIncidentAudits(long incidentId, int skip, int take) => $"incidents/{incidentId}/audits?skip={skip}&take={take}";
        /// <summary>
        /// The file path goes into the query escaped, so its slashes become %2F, e.g. "a/b.pdf"
        /// gives "filePath=a%2Fb.pdf".
        /// </summary>
        public static string GetIncidentFile(long incidentId, string filePath) => $"incidents/{incidentId}/file?filePath={Escape(filePath)}";
        public static string GetManagerCandidatesForExisting(long incidentId) => $"incidents/{incidentId}/manager-candidates";
        /// <summary>
        /// Has no id segment, unlike GetManagerCandidatesForExisting.
        /// </summary>
        public static string GetManagerCandidatesForNew() => "incidents/manager-candidates";
        public static string SetManager(long incidentId) => $"incidents/{incidentId}/manager";
        public static string UnarchiveIncident(long incidentId) => $"incidents/{incidentId}/unarchive";
        public static string UpdateIncident(long incidentId) => $"incidents/{incidentId}";
        public static string UpdateIncidentStatus(long incidentId) => $"incidents/{incidentId}/status";
    }

    /// <summary>
    /// Accept and decline go by membership id alone, without the company id that CompanyMembers
    /// routes carry.
    /// </summary>
    public static class Memberships
    {
        public static string AcceptInvite(long membershipId) => $"memberships/{membershipId}/accept";
        public static string DeclineInvite(long membershipId) => $"memberships/{membershipId}/decline";
    }

    public static class Monitor
    {
        public static string GetMostRelevantSharingCompanyForMonitoringCompanyAndUser(long monitoringCompanyId) =>
            $"monitor/{monitoringCompanyId}/most-relevant-sharing-company";
    }

    /// <summary>
    /// Mixes two roots: most routes start at "properties/{propertyId}", while GetManagedProperties,
    /// GetManagedPropertyNames, GetPropertiesForContactCompanyMember, GetProperty and
    /// UpdateProperty start at "companies/{companyId}".
    /// </summary>
    public static class Properties
    {
        public static string CreateProperty() => "properties";
        public static string DeleteProperty(long propertyId) => $"properties/{propertyId}";
        public static string DeletePropertyGeneralInfo(long propertyId, long generalInfoId) => $"properties/{propertyId}/general-info/{generalInfoId}";
        public static string GetCheckInQr(long propertyId) => $"properties/{propertyId}/check-in-qr";
        public static string GetEmergencyPlan(long propertyId) => $"properties/{propertyId}/emergency-plan";
        /// <summary>
        /// Same text as GetEmergencyPlan.
        /// </summary>
        public static string UpdateEmergencyPlan(long propertyId) => $"properties/{propertyId}/emergency-plan";
        public static string GetKioskSettings(long propertyId) => $"properties/{propertyId}/kiosk-settings";
        public static string GetManagedProperties(long companyId) => $"companies/{companyId}/properties";
        public static string GetManagedPropertyNames(long companyId) => $"companies/{companyId}/properties/names";
        public static string GetManagingCompanies(long propertyId) => $"properties/{propertyId}/managing-companies";
        /// <summary>
        /// Keyed by the membership id under the company, e.g. company 2 and membership 9 give
        /// "companies/2/members/9/contact-properties".
        /// </summary>
        public static string GetPropertiesForContactCompanyMember(long companyId, long companyMembershipId) =>
            $"companies/{companyId}/members/{companyMembershipId}/contact-properties";
        public static string GetProperty(long companyId, long propertyId) => $"companies/{companyId}/properties/{propertyId}";
        /// <summary>
        /// Same text as GetProperty for the same two ids.
        /// </summary>
        public static string UpdateProperty(long companyId, long propertyId) => $"companies/{companyId}/properties/{propertyId}";
        public static string GetPropertyBoundary(long propertyId) => $"properties/{propertyId}/boundary";
        public static string GetPropertyIncidents(long propertyId) => $"properties/{propertyId}/incidents";
        public static string GetPropertyIncidentsArchive(long propertyId) => $"properties/{propertyId}/incidents/archive";
        /// <summary>
        /// A null companyId formats as empty text, so propertyId 7 with no company gives
        /// "properties/7/summary?companyId=", the parameter still present.
        /// </summary>
        public static string GetPropertySummary(long? companyId, long propertyId) => $"properties/{propertyId}/summary?companyId={companyId}";
        public static string GetPropertyTextSummary(long propertyId) => $"properties/{propertyId}/text";
        /// <summary>
        /// FormattableString.Invariant writes the doubles with a '.' decimal point whatever the
        /// current culture, e.g. -36.85 and 174.76 give
        /// "properties/time-zone?lat=-36.85&amp;lng=174.76"; plain interpolation under a comma
        /// culture would put "-36,85" into the query.
        /// </summary>
        public static string GetPropertyTimeZone(double lat, double lng) => FormattableString.Invariant($"properties/time-zone?lat={lat}&lng={lng}");
        /// <summary>
        /// One path for the general-info list; DeletePropertyGeneralInfo appends an entry id to it.
        /// </summary>
        public static string PropertyGeneralInfo(long propertyId) => $"properties/{propertyId}/general-info";
        public static string RemoveManagingCompany(long propertyId, long companyId) => $"properties/{propertyId}/managing-companies/{companyId}";
        /// <summary>
        /// The search text is escaped and includeTimeZone written as True or False, as in
        /// SearchCompanies.
        /// </summary>
        public static string SearchProperties(string searchText, int maxItems, bool includeTimeZone) =>
            $"properties/search?searchText={Escape(searchText)}&maxItems={maxItems}&includeTimeZone={includeTimeZone}";
        /// <summary>
        /// The second id fills the visitors segment, e.g. property 3 and user 12 give
        /// "properties/3/visitors/12/check-in-reminder".
        /// </summary>
        public static string SendCheckInReminder(long propertyId, long userId) => $"properties/{propertyId}/visitors/{userId}/check-in-reminder";
        /// <summary>
        /// Same text as RemoveManagingCompany, with the ids in the same order: property first,
        /// company second.
        /// </summary>
        public static string SharePropertyWithCompany(long propertyId, long companyId) => $"properties/{propertyId}/managing-companies/{companyId}";
        public static string UpdateCheckInLinkEnabled(long propertyId) => $"properties/{propertyId}/check-in-link-enabled";
        public static string UpdateNotifyHostEnabled(long propertyId) => $"properties/{propertyId}/notify-host-enabled";
    }

    /// <summary>
    /// Group routes sit under the company; GetGroupProperties, UpdateGroup and DeleteGroup give the
    /// same text for a company and group, and CreateGroup matches Companies.GetPropertyGroups.
    /// </summary>
    public static class PropertyGroups
    {
        public static string CreateGroup(long companyId) => $"companies/{companyId}/property-groups";
        public static string DeleteGroup(long companyId, long groupId) => $"companies/{companyId}/property-groups/{groupId}";
        public static string GetGroupProperties(long companyId, long groupId) => $"companies/{companyId}/property-groups/{groupId}";
        public static string UpdateGroup(long companyId, long groupId) => $"companies/{companyId}/property-groups/{groupId}";
    }

    /// <summary>
    /// Jobs, questions and rules follow one shape: a copy route and a copy-properties route beside
    /// the list path, which the Get and Update routes share.
    /// </summary>
    public static class PropertyJobs
    {
        public static string CopyToProperties(long propertyId) => $"properties/{propertyId}/jobs/copy";
        public static string GetPropertiesForCopy(long propertyId) => $"properties/{propertyId}/jobs/copy-properties";
        public static string GetPropertyJobs(long propertyId) => $"properties/{propertyId}/jobs";
        public static string UpdatePropertyJobs(long propertyId) => $"properties/{propertyId}/jobs";
    }

    public static class PropertyLocationsOfInterest
    {
        public static string CreateLocation(long propertyId) => $"properties/{propertyId}/locations-of-interest";
        public static string DeleteLocation(long propertyId, long locationOfInterestId) => $"properties/{propertyId}/locations-of-interest/{locationOfInterestId}";
        public static string GetLocation(long propertyId, long locationOfInterestId) => $"properties/{propertyId}/locations-of-interest/{locationOfInterestId}";
        public static string GetLocations(long propertyId) => $"properties/{propertyId}/locations-of-interest";
        public static string UpdateLocation(long propertyId, long locationOfInterestId) => $"properties/{propertyId}/locations-of-interest/{locationOfInterestId}";
    }

    /// <summary>
    /// Same shape as PropertyJobs under "questions".
    /// </summary>
    public static class PropertyQuestions
    {
        public static string CopyQuestionsToProperties(long propertyId) => $"properties/{propertyId}/questions/copy";
        public static string GetPropertiesForQuestionsCopy(long propertyId) => $"properties/{propertyId}/questions/copy-properties";
        public static string GetQuestions(long propertyId) => $"properties/{propertyId}/questions";
        public static string UpdateQuestions(long propertyId) => $"properties/{propertyId}/questions";
    }

    public static class PropertyRiskReports
    {
        public static string GetRiskReport(long propertyId, long riskReportId) => $"properties/{propertyId}/risk-reports/{riskReportId}";
        /// <summary>
        /// A null take formats as empty and the status is written by its enum name, so skip 0 with
        /// no take gives "skip=0&amp;take=&amp;status=" followed by that name.
        /// </summary>
        public static string GetRiskReports(long propertyId, int skip, int? take, RiskReportStatus status) =>
            $"properties/{propertyId}/risk-reports?skip={skip}&take={take}&status={status}";
        /// <summary>
        /// The record id fills the risk-reports segment: property 1 and record 6 give
        /// "properties/1/risk-reports/6/restore".
        /// </summary>
        public static string RestoreRiskRecord(long propertyId, long riskRecordId) => $"properties/{propertyId}/risk-reports/{riskRecordId}/restore";
    }

    public static class PropertyRisks
    {
        public static string CopyRiskToProperties(long propertyId, long riskId) => $"properties/{propertyId}/risks/{riskId}/copy";
        /// <summary>
        /// Creates under the company and property path, while CreatePublicRisk uses the property
        /// path alone.
        /// </summary>
        public static string CreateInternalRisk(long companyId, long propertyId) => $"companies/{companyId}/properties/{propertyId}/risks";
        public static string CreatePublicRisk(long propertyId) => $"properties/{propertyId}/risks";
        /// <summary>
        /// A null status list is treated as empty and adds no status parameter; otherwise each
        /// state appends "&amp;status=" and its name in order, duplicates included, so two states
        /// give two status pairs after "skip=0&amp;take=" when take is null.
        /// </summary>
        public static string GetRisks(long propertyId, int skip, int? take, IEnumerable<RiskMitigationState> status) =>
            $"properties/{propertyId}/risks?skip={skip}&take={take}" + string.Concat((status ?? Enumerable.Empty<RiskMitigationState>()).Select(s => $"&status={s}"));
        public static string UnlinkRiskManagementTask(long propertyId, long riskId, long taskId) => $"properties/{propertyId}/risks/{riskId}/tasks/{taskId}";
        /// <summary>
        /// No property segment, unlike the rest of this class; the text equals Risks.GetRisk and
        /// Risks.Delete for the same id.
        /// </summary>
        public static string UpdateRisk(long riskId) => $"risks/{riskId}";
    }

    /// <summary>
    /// Same shape as PropertyJobs under "rules".
    /// </summary>
    public static class PropertyRules
    {
        public static string CopyRulesToProperties(long propertyId) => $"properties/{propertyId}/rules/copy";
        public static string GetPropertiesForRulesCopy(long propertyId) => $"properties/{propertyId}/rules/copy-properties";
        public static string GetRules(long propertyId) => $"properties/{propertyId}/rules";
        public static string UpdateRules(long propertyId) => $"properties/{propertyId}/rules";
    }

    /// <summary>
    /// Risk routes by id alone; Delete and GetRisk give the same text.
    /// </summary>
    public static class Risks
    {
        public static string Delete(long riskId) => $"risks/{riskId}";
        public static string GetRisk(long riskId) => $"risks/{riskId}";
        public static string GetRiskTemplates() => "risks/templates";
        public static string UpdateStatus(long riskId) => $"risks/{riskId}/status";
    }

    /// <summary>
    /// CreateTaskTemplate and GetTaskTemplates both give "task-templates", and the three id routes
    /// share one text.
    /// </summary>
    public static class TaskTemplates
    {
        public static string CreateTaskTemplate() => "task-templates";
        public static string DeleteTaskTemplate(long taskTemplateId) => $"task-templates/{taskTemplateId}";
        public static string GetTaskTemplate(long taskTemplateId) => $"task-templates/{taskTemplateId}";
        public static string GetTaskTemplates() => "task-templates";
        public static string UpdateTaskTemplate(long taskTemplateId) => $"task-templates/{taskTemplateId}";
    }

    /// <summary>
    /// CreateTask and SearchTasks differ by the "search" segment; GetTask, UpdateTask and
    /// DeleteTask share one text for the same id.
    /// </summary>
    public static class Tasks
    {
        public static string AvailableAssignees() => "tasks/available-assignees";
        public static string AvailableAssigneesForTask(long taskId) => $"tasks/{taskId}/available-assignees";
        public static string CreateTask() => "tasks";
        public static string DeleteTask(long taskId) => $"tasks/{taskId}";
        public static string GetFilterOptions() => "tasks/filter-options";
        /// <summary>
        /// The auth code is escaped into its own path segment, e.g. task 5 and "x/y" give
        /// "tasks/5/shared/x%2Fy".
        /// </summary>
        public static string GetSharedTask(long taskId, string authCode) => $"tasks/{taskId}/shared/{Escape(authCode)}";
        public static string GetTask(long taskId) => $"tasks/{taskId}";
        public static string SearchTasks() => "tasks/search";
        public static string UnlinkSubtask(long taskId, long subtaskId) => $"tasks/{taskId}/subtasks/{subtaskId}";
        public static string UpdateTask(long taskId) => $"tasks/{taskId}";
        public static string UpdateTaskStatus(long taskId) => $"tasks/{taskId}/status";
    }

    public static class Users
    {
        /// <summary>
        /// The status is written by its enum name, e.g. user 4 gives "users/4/memberships?status="
        /// followed by that name.
        /// </summary>
        public static string GetCompanyMemberships(long userId, CompanyMembershipStatus status) => $"users/{userId}/memberships?status={status}";
        /// <summary>
        /// The company id follows "users/memberships" with no user id, unlike
        /// GetCompanyMemberships.
        /// </summary>
        public static string HasMembershipWithStatus(long companyId, CompanyMembershipStatus status) => $"users/memberships/{companyId}/exists?status={status}";
        public static string RequestToJoinCompany(long companyId) => $"users/memberships/{companyId}/request";
    }
}
