/*
 * Builds the relative route strings for the app's pages, grouped by area in nested static classes.
 * Fixed routes are constants or constant-valued properties. Routes with optional query parameters
 * go through UrlStringBuilder, or are joined by hand with "?" and "&". Several strings, such as
 * CompanyMembersFormat, contain a literal {0} placeholder that the caller fills with
 * string.Format. Most paths have no leading slash, but Home, AddVisitedProperty, SetupPreUser and
 * VisitedProperties start with one.
 */
using Brirobex.WebBlazor.Components.Enums;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Risks;
using BriroBex.Portable.Common.Utils;
using Portable.Dtos.Enums.Risk;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Constants;
public static class PageUrls
{

    public const string Home = "/";

    #region Brirobex.Controllers.InvitationController
    public const string InviteOsi = "invite/osi";
    #endregion

    #region Brirobex.Controllers.CompaniesController CompaniesMembersUrl
    /// <summary>
    /// The caller fills the {0} placeholder, for example string.Format(CompanyMembersFormat, 12)
    /// gives "companies/12/members".
    /// </summary>
    public const string CompanyMembersFormat = "companies/{0}/members";
    #endregion

    #region Brirobex.Controllers.CompanyController
    public const string Company = "Company";
    /// <summary>
    /// Ends with "=" so that a tab name can be appended directly. For example, CompanySettings
    /// becomes "settings?InternalTabRoute=Company".
    /// </summary>
    public const string SettingsWithRouting = "settings?InternalTabRoute=";
    public const string CompanySettings = $"{SettingsWithRouting}Company";
    public const string UserProfileEdit = $"{SettingsWithRouting}Profile";
    public const string Task = "Tasks";
    /// <summary>
    /// CompanyBillingWithPropertyId extends this value with "&amp;propertyId={0}". It uses "&amp;"
    /// because a query string has already started. The doubled braces in that interpolated constant
    /// give a literal {0} for string.Format.
    /// </summary>
    public const string CompanyBilling = $"{SettingsWithRouting}Billing";

    /// <param name="propertyId">Optional string format</param>
    public const string CompanyBillingWithPropertyId = $"{CompanyBilling}&propertyId={{0}}";
    #endregion

    public const string BiosecurityOpt = "Setup/BiosecurityOpt";

    /// <summary>
    /// Carries a {0} placeholder for string.Format and keeps its trailing slash, unlike most routes
    /// here.
    /// </summary>
    public const string SetupFinishedAndCompanyCreated = "Setup/Finished/CompanyCreated/{0}/";
    public const string SetupFinishedAndHasCompany = "Setup/Finished/Company/";


    public const string LinkSuggestedProperties = "Setup/SuggestedProperties/Link";

    #region Brirobex.Controllers.DashboardController
    public const string DashboardOsi = "dashboard/osi";
    #endregion

    #region Brirobex.Controllers.MapAnimalController AnimalMapUrl
    public const string ConnectionTracing = "ConnectionTracing";
    #endregion
    public const string Dashboard = "dashboard";
    public const string WhosHere = "WhosHere";

    #region Brirobex.Controllers.ReportingController ReportMenuUrl
    public const string Reporting = "reporting/";
    #endregion

    #region Brirobex.Controllers.Properties PropertyAdd
    public const string PropertyAdd = "properties/add";
    #endregion

    #region Brirobex.Controllers.Properties AddVisitedProperty
    public const string AddVisitedProperty = "/properties/visited/add";
    #endregion
    /// <summary>
    /// Shared path segment that the nested Properties and Companies classes append to build their
    /// incident "add" routes.
    /// </summary>
    public const string AddUrlSegment = "add";

    #region Brirobex.Controllers.Biosecurity
    public const string BiosecurityInfo = "biosecurity/info";
    #endregion

    #region Brirobex.Controllers.HomeController
    public const string ErrorPage403 = "403";
    public const string ErrorPage404 = "404";
    public const string ErrorPage500 = "500";
    #endregion

    #region Brirobex.Controllers.RegisterDetailsController Register Details 
    public const string RegisterDetails = "register/details";
    #endregion

    #region Brirobex.Controllers.GetAccessController 
    public const string GetAccess = "get-access";
    #endregion

    #region GetAccessDetailsController
    public const string GetAccessDetails = "get-access/details";
    #endregion

    #region Brirobex.Controllers.IsoSignUpMaster InviteCompanyUrlInviteCompanyUrl
    /// <summary>
    /// These are static properties rather than constants. A constant interpolated string may hold
    /// only constant strings, and the (int) cast of a FinishedType value is not one. Each property
    /// puts the enum's numeric value into Type.
    /// </summary>
    public static string OsiInviteSetupFinishedAndNoBiosecurity
        => $"Setup/Finished/Biosecurity?Type={(int)FinishedType.NoBiosecurity}";

    /// <summary>
    /// The doubled braces leave a literal {0} after CompanyName=, which the caller must fill with
    /// string.Format. This method does no escaping of that value.
    /// </summary>
    public static string OsiInviteSetupFinishedAndRequestedToJoin
        => $"Setup/Finished/Biosecurity?Type={(int)FinishedType.RequestedToJoin}&CompanyName={{0}}";

    public static string OsiInviteSetupFinishedAndFinishSetupLater
        => $"Setup/Finished/Biosecurity?Type={(int)FinishedType.FinishSetupLater}";

    public static string OsiInviteSetupFinishedAndContributed
        => $"Setup/Finished/Biosecurity?Type={(int)FinishedType.Contributed}";

    public static string OsiInviteSetupFinishedAndCompanyAdminFinishSetupLater
        => $"Setup/Finished/Biosecurity?Type={(int)FinishedType.CompanyAdminFinishSetupLater}";

    public static string OsiInviteSetupFinishedAndOptedIn
        => $"Setup/Finished/Biosecurity?Type={(int)FinishedType.SetupFinished}";
    #endregion

    #region Brirobex.Controllers.LoginController
    public static string Logout() => "logout";

    public static string ForgotPassword() => "account/forgot-password";

    /// <summary>
    /// Trims slashes from both ends of returnUrl, so "/dashboard/" is sent as "dashboard". A
    /// returnUrl of "/" trims to an empty string and fails the non-blank condition, as a null
    /// returnUrl does. Email is added only when it is non-blank. With no arguments the result is
    /// the base "login" route.
    /// </summary>
    public static string Login(string? returnUrl = null, string? email = null)
    {
        var trimmedReturnUrl = returnUrl?.Trim('/');

        return new UrlStringBuilder("login")
            .AddQueryParamIf("returnUrl", trimmedReturnUrl, !string.IsNullOrWhiteSpace(trimmedReturnUrl))
            .AddQueryParamIf("email", email, !string.IsNullOrWhiteSpace(email))
            .Build();
    }

    /// <summary>
    /// Unlike Login, this route is passed the email with no condition on its value. LoginLinkFailed
    /// below follows the same pattern.
    /// </summary>
    public static string LoginLinkSent(string email) => new UrlStringBuilder("login/link/sent")
        .AddQueryParam("email", email)
        .Build();

    public static string LoginLinkFailed(string email) => new UrlStringBuilder("login/link/failed")
        .AddQueryParam("email", email)
        .Build();
    #endregion

    #region Brirobex.Controllers.RegisterController
    /// <summary>
    /// The referral is passed only when it has a value, so Register() yields the bare "register"
    /// route.
    /// </summary>
    public static string Register(UserRegistrationReferral? referral = null) => new UrlStringBuilder("register")
        .AddQueryParamIf("referral", referral, referral.HasValue)
        .Build();

    /// <summary>
    /// authCode is interpolated as given. CompletePreUserRegister builds the same path through
    /// UrlStringBuilder and can add company ids.
    /// </summary>
    public static string PreUserRegister(long preUserId, string authCode) => $"register/{preUserId}?auth={authCode}";

    public static string CompletePreUserRegister(
        long preUserId, string authCode, long? companyId = null, long? referralCompanyId = null)
        => new UrlStringBuilder($"register/{preUserId}")
            .AddQueryParam("auth", authCode)
            .AddQueryParamIf("company", companyId, companyId.HasValue)
            .AddQueryParamIf("referralCompany", referralCompanyId, referralCompanyId.HasValue)
            .Build();

    /// <summary>
    /// Builds on the DownloadApp property. Each parameter is gated on being present or non-blank,
    /// so with all three absent the route is just "download-app".
    /// </summary>
    public static string PreUserDownloadApp(long? preUserId, string authCode, string referrer) => 
        new UrlStringBuilder(DownloadApp)
        .AddQueryParamIf("preUserId", preUserId, preUserId.HasValue)
        .AddQueryParamIf("auth", authCode, !string.IsNullOrWhiteSpace(authCode))
        .AddQueryParamIf("referrer", referrer, !string.IsNullOrWhiteSpace(referrer))
        .Build();

    /// <summary>
    /// Same gating as PreUserDownloadApp, built on the JoinBrirobex property.
    /// </summary>
    public static string PreUserJoinBrirobex(long? preUserId, string authCode) =>
       new UrlStringBuilder(JoinBrirobex)
           .AddQueryParamIf("preUserId", preUserId, preUserId.HasValue)
           .AddQueryParamIf("auth", authCode, !string.IsNullOrWhiteSpace(authCode))
           .Build();

    #endregion

    /// <summary>
    /// The filter is escaped with Uri.EscapeDataString, so "a b" gives
    /// "properties/managed?filter=a%20b". A null or blank filter leaves no query at all.
    /// </summary>
    public static string ManagedProperties(string? filter = null) =>
        "properties/managed" + (string.IsNullOrWhiteSpace(filter) ? string.Empty : "?filter=" + Uri.EscapeDataString(filter));

    /// <summary>
    /// Uses the same optional, escaped filter pattern as ManagedProperties, appended after the
    /// group id.
    /// </summary>
    public static string PropertyGroup(long companyId, long groupId, string? filter = null) =>
        $"companies/{companyId}/property-groups/{groupId}{(string.IsNullOrWhiteSpace(filter) ? string.Empty : "?filter=" + Uri.EscapeDataString(filter))}";

    /// <summary>
    /// All three query keys are always written. A null id renders as an empty value, giving for
    /// example "referral-company-id=&amp;". The referral enum is interpolated by its ToString form,
    /// not its number.
    /// </summary>
    public static string SetupPreUser(long preUserId, string authCode, UserRegistrationReferral referral = default,
        long? referralCompanyId = null, long? preCompanyId = null) =>
        $"/Setup/PreUser/{preUserId}/{authCode}?referral={referral}&referral-company-id={referralCompanyId}&PreCompanyId={preCompanyId}";

    /// <summary>
    /// Interpolated bools render as "True" or "False". The same applies to the setup routes below.
    /// </summary>
    public static string SetupAddCompany(bool continueSetup) => $"Register/AddCompany?ContinueSetup={continueSetup}";

    public static string SetupJoinCompany(long companyId, bool continueSetup) =>
        $"Register/AddCompany?CompanyId={companyId}&ContinueSetup={continueSetup}";

    public static string SetupClaimCompany(long preCompanyId, bool continueSetup = true, bool claimAll = true) =>
        $"Register/AddCompany?preCompanyId={preCompanyId}&continueSetup={continueSetup}&claimAll={claimAll}";

    /// <summary>
    /// Kiosk routes share one "{base}/{propertyId}/{authCode}" prefix. The base is "checkin" when
    /// isCheckInLink is true, otherwise "kiosk".
    /// </summary>
    public static class Kiosk
    {
        public const string KioskBase = "kiosk";
        public const string CheckInLinkBase = "checkin";

        /// <summary>
        /// Example: KioskFullBase(5, "abc") gives "kiosk/5/abc", and with isCheckInLink true it
        /// gives "checkin/5/abc". Every public kiosk route starts from this value.
        /// </summary>
        private static string KioskFullBase(long propertyId, string authCode, bool isCheckInLink = false) =>
            $"{(isCheckInLink ? CheckInLinkBase : KioskBase)}/{propertyId}/{authCode}";

        public static string KioskHome(long propertyId, string authCode, bool isCheckInLink = false) =>
            KioskFullBase(propertyId, authCode, isCheckInLink);

        /// <summary>
        /// KioskCheckIn(5, "abc", true) gives "checkin/5/abc/checkin", because the suffix is added
        /// after either base.
        /// </summary>
        public static string KioskCheckIn(long propertyId, string authCode, bool isCheckInLink = false) =>
            KioskFullBase(propertyId, authCode, isCheckInLink) + "/checkin";

        /// <summary>
        /// This route is the one exception to the shared pattern. For a check-in link it returns
        /// the bare check-in prefix with no suffix. Otherwise it returns the kiosk prefix plus
        /// "/checkin/phone".
        /// </summary>
        public static string KioskCheckInPhone(long propertyId, string authCode, bool isCheckInLink = false) =>
            isCheckInLink
                ? KioskFullBase(propertyId, authCode, true)
                : KioskFullBase(propertyId, authCode) + "/checkin/phone";

        public static string KioskRegister(long propertyId, string authCode, bool isCheckInLink = false) =>
            KioskFullBase(propertyId, authCode, isCheckInLink) + "/register";

        public static string KioskRegisterSuccess(long propertyId, string authCode, bool isCheckInLink = false) =>
            KioskFullBase(propertyId, authCode, isCheckInLink) + "/register/success";

        public static string KioskCheckInSuccess(long propertyId, string authCode, bool isCheckInLink = false) =>
            KioskFullBase(propertyId, authCode, isCheckInLink) + "/checkin/success";

        /// <summary>
        /// Appends the monitoring company id after "/movements/". For example, (5, "abc", 8) gives
        /// "kiosk/5/abc/movements/8".
        /// </summary>
        public static string KioskMovementsForm(long propertyId, string authCode, long monitoringCompanyId, bool isCheckInLink = false) =>
            $"{KioskFullBase(propertyId, authCode, isCheckInLink)}/movements/{monitoringCompanyId}";
    }
    #region Brirobex.Controllers.SysAdmin
    /// <summary>
    /// System maintenance routes under "system-maintenance". Countries and BulkUpload nest one
    /// level deeper under DataManagement, for example
    /// "system-maintenance/data-management/countries".
    /// </summary>
    public static class SysAdmin
    {
        private const string BaseUrl = "system-maintenance";
        public const string Analytics = $"{BaseUrl}/analytics";
        public const string DataManagement = $"{BaseUrl}/data-management";
        public const string DataManagementTools = $"{BaseUrl}/data-management-tools";
        public const string Properties = $"{BaseUrl}/properties";
        public const string Countries = $"{DataManagement}/countries";
        public const string BulkUpload = $"{DataManagement}/bulk-upload";
        public const string Companies = $"{BaseUrl}/companies";
        public const string PropertyMap = $"{BaseUrl}/property-map";
        public const string TrialsConfiguration = $"{BaseUrl}/trials-configuration";

        public static string PropertyRisks(long propertyId) => $"{BaseUrl}/properties/{propertyId}/risks";
        public static string PropertyIncidents(long propertyId) => $"{BaseUrl}/properties/{propertyId}/incidents";
    }

    #endregion

    #region Brirobex.Controllers.Properties and Brirobex.Controllers.PropertiesController
    /// <summary>
    /// Property-scoped routes under "properties/{propertyId}". Risks adds its optional query
    /// parameters in the order risk, convertedTask, riskReport. That order differs from the order
    /// of the method's parameters.
    /// </summary>
    public static class Properties
    {
        private const string BaseUrl = "properties";

        /// <summary>
        /// This method can be a query string if a riskId is passed in. Otherwise, it is a route
        /// </summary>
        public static string Risks(long propertyId,
            long? riskId = null,
            long? riskReportId = null,
            long? newlyConvertedTaskId = null) =>
            new UrlStringBuilder($"{BaseUrl}/{propertyId}/risks")
                .AddQueryParamIf("risk", riskId, riskId.HasValue)
                .AddQueryParamIf("convertedTask", newlyConvertedTaskId, newlyConvertedTaskId.HasValue)
                .AddQueryParamIf("riskReport", riskReportId, riskReportId.HasValue)
                .Build();

        public static string RiskArchive(long propertyId) => $"{BaseUrl}/{propertyId}/risks/archive";
        public static string Incidents(long propertyId) => $"{BaseUrl}/{propertyId}/incidents";
        public static string IncidentsArchive(long propertyId) => $"{BaseUrl}/{propertyId}/incidents/archive";
        /// <summary>
        /// The query is joined by hand. "?convertedTask=" is added only when a task id is given, so
        /// IncidentsEdit(7, 3) gives "properties/7/incidents/3".
        /// </summary>
        public static string IncidentsEdit(
            long propertyId, long incidentId, long? newlyConvertedTaskId = null) =>
            $"{BaseUrl}/{propertyId}/incidents/{incidentId}{(newlyConvertedTaskId.HasValue ? $"?convertedTask={newlyConvertedTaskId.Value}" : string.Empty)}";
        /// <summary>
        /// Reuses the outer AddUrlSegment, for example "properties/7/incidents/add".
        /// </summary>
        public static string IncidentsAdd(long propertyId) => $"{BaseUrl}/{propertyId}/incidents/{AddUrlSegment}";
        public static string Settings(long propertyId) => $"{BaseUrl}/{propertyId}/settings";
    }
    #endregion

    #region Brirobex.Controllers.CompaniesController
    /// <summary>
    /// Company-scoped routes under "companies/{companyId}". Risks carries the risk list's filter,
    /// sort and paging state in its query string.
    /// </summary>
    public static class Companies
    {
        private const string BaseUrl = "companies";

        public static string Incidents(long companyId) => $"{BaseUrl}/{companyId}/incidents";
        /// <summary>
        /// Dates are written in round-trip "O" format. A list is added only when it has items,
        /// because a null list makes the Count test false, the same as an empty one. Skip and take
        /// are tested against null rather than zero, so skip=0 is still written.
        /// </summary>
        public static string Risks(long companyId,
            string? searchText = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            List<RiskSeverity>? severityRatings = null,
            List<RiskDisplayStatusEnum>? statuses = null,
            List<long>? propertyIds = null,
            RisksSortColumn? sortColumn = null,
            MudBlazor.SortDirection? sortDirection = null,
            int? skip = null,
            int? take = null) =>
            new UrlStringBuilder($"{BaseUrl}/{companyId}/risks")
                .AddQueryParamIf("filter", searchText, !string.IsNullOrWhiteSpace(searchText))
                .AddQueryParamIf("startDate", startDate?.ToString("O"), startDate != null)
                .AddQueryParamIf("endDate", endDate?.ToString("O"), endDate != null)
                .AddQueryParamListIf("severityRatings", severityRatings, severityRatings?.Count > 0)
                .AddQueryParamListIf("statuses", statuses, statuses?.Count > 0)
                .AddQueryParamListIf("propertyIds", propertyIds, propertyIds?.Count > 0)
                .AddQueryParamIf("sortColumn", sortColumn, sortColumn != null)
                .AddQueryParamIf("sortDirection", sortDirection, sortDirection != null)
                .AddQueryParamIf("skip", skip, skip != null)
                .AddQueryParamIf("take", take, take != null)
                .Build();
        public static string DismissedRisks(long companyId) => $"{BaseUrl}/{companyId}/dismissed-risks";
        public static string AddRisk(long companyId, string? returnUrl = null) =>
            new UrlStringBuilder($"{BaseUrl}/{companyId}/risk/new")
                .AddQueryParamIf("returnUrl", returnUrl, !string.IsNullOrWhiteSpace(returnUrl))
                .Build();
        /// <summary>
        /// returnUrl is added only when non-blank, and convertedTask only when an id is given. Both
        /// are added through UrlStringBuilder, unlike IncidentsEdit below, which joins its query by
        /// hand.
        /// </summary>
        public static string EditRisk(
            long companyId, long riskId, string? returnUrl = null, long? newlyConvertedTaskId = null) =>
            new UrlStringBuilder($"{BaseUrl}/{companyId}/risk/{riskId}")
                .AddQueryParamIf("returnUrl", returnUrl, !string.IsNullOrWhiteSpace(returnUrl))
                .AddQueryParamIf("convertedTask", newlyConvertedTaskId, newlyConvertedTaskId.HasValue)
                .Build();
        public static string IncidentsArchive(long companyId) => $"{BaseUrl}/{companyId}/incidents/archive";
        public static string IncidentsEdit(
            long companyId, long incidentId, long? newlyConvertedTaskId = null) =>
            $"{BaseUrl}/{companyId}/incidents/{incidentId}{(newlyConvertedTaskId.HasValue ? $"?convertedTask={newlyConvertedTaskId.Value}" : string.Empty)}";
        public static string IncidentsAdd(long companyId) => $"{BaseUrl}/{companyId}/incidents/{AddUrlSegment}";

        /// <summary>
        /// Creates a redirect uri for creating a company as an Brirobex admin.
        /// </summary>
        public static string CreateForTrial() => $"{BaseUrl}/new";
    }
    #endregion

    #region Brirobex.Controllers.CommunityController
    /// <summary>
    /// Community routes. The internal pages sit under "community/internal", while team, contractor
    /// and document pages use the "companies" prefix. DocumentsArchive has no company id.
    /// </summary>
    public static class Community
    {
        private const string BaseUrl = "community";
        public const string Internal = $"{BaseUrl}/internal";
        public const string DocumentsArchive = "companies/documents/archive";
        private const string CompaniesPrefix = "companies";

        /// <summary>
        /// The internal routes are properties built from the constant Internal. For example,
        /// InternalTeamLocatorHistory is "community/internal/team-locator/history".
        /// </summary>
        public static string InternalUsers => $"{Internal}/users";
        public static string InternalTeams => $"{Internal}/teams";
        public static string InternalTeamLocator => $"{Internal}/team-locator";
        public static string InternalTeamLocatorHistory => $"{InternalTeamLocator}/history";
        public static string Team(long companyId, long teamId) => $"{CompaniesPrefix}/{companyId}/teams/{teamId}";
        public static string Contractors(long companyId) => $"{CompaniesPrefix}/{companyId}/contractors";
        public static string Contractor(long companyId, long contractorId) =>
            $"{CompaniesPrefix}/{companyId}/contractors/{contractorId}";
        public static string Documents(long companyId) => $"{CompaniesPrefix}/{companyId}/documents";

        /// <summary>
        /// These values equal the last segment of InternalUsers, InternalTeams and
        /// InternalTeamLocator.
        /// </summary>
        public static class TabRoutes
        {
            public const string Users = "users";
            public const string Teams = "teams";
            public const string TeamLocator = "team-locator";
        }
    }
    #endregion

    #region Brirobex.Controllers.TasksController
    public static class Tasks
    {
        private const string BaseUrl = "tasks";

        public static string List() => BaseUrl;

        /// <summary>
        /// A call with a single argument, or with none, resolves to this overload. For example,
        /// Create(5) gives "tasks/new?template=5" and Create() gives "tasks/new".
        /// </summary>
        public static string Create(long? taskTemplateId = null) =>
            $"{BaseUrl}/new" + (taskTemplateId.HasValue ? $"?template={taskTemplateId}" : string.Empty);

        public static string Create(long originalTaskId, long followUpActionId) =>
            $"{BaseUrl}/new?task={originalTaskId}&action={followUpActionId}";

        /// <summary>
        /// "&amp;incidentCompany=" uses "&amp;" because incident and action always start the query.
        /// </summary>
        public static string ConvertIncidentManagementActionToTask(
            long incidentId, long actionId, long? incidentCompanyId = null) =>
            $"{BaseUrl}/new?incident={incidentId}&action={actionId}{(incidentCompanyId.HasValue ? $"&incidentCompany={incidentCompanyId.Value}" : string.Empty)}";

        public static string ConvertRiskManagementActionToTask(
            long riskId, long actionId, long? propertyId = null) =>
            $"{BaseUrl}/new?risk={riskId}&action={actionId}{(propertyId.HasValue ? $"&riskProperty={propertyId.Value}" : string.Empty)}";

        public static string ConvertCompanyRiskManagementActionToTask(
            long riskId, long actionId, long? propertyId = null, long? riskCompanyId = null, string? returnUrl = null) =>
            new UrlStringBuilder($"{BaseUrl}/new")
                .AddQueryParam("risk", riskId)
                .AddQueryParam("action", actionId)
                .AddQueryParamIf("riskProperty", propertyId, propertyId.HasValue)
                .AddQueryParamIf("riskCompany", riskCompanyId, riskCompanyId.HasValue)
                .AddQueryParamIf("returnUrl", returnUrl, !string.IsNullOrWhiteSpace(returnUrl))
                .Build();

        /// <summary>
        /// returnPage is always present: 1 when returnToDashboard is true, otherwise 2. For
        /// example, Edit(9, 4, true) gives "tasks/9?returnPage=1&amp;convertedTask=4".
        /// </summary>
        public static string Edit(long taskId, long? newlyConvertedTaskId = null, bool returnToDashboard = false) =>
            $"{BaseUrl}/{taskId}?returnPage={(returnToDashboard ? 1 : 2)}{(newlyConvertedTaskId.HasValue ? $"&convertedTask={newlyConvertedTaskId.Value}" : string.Empty)}";
    }
    #endregion

    #region Brirobex.Controllers.CompaniesController
    /// <summary>
    /// Uses the PascalCase "SystemMaintenance" base, which differs from the "system-maintenance"
    /// base in SysAdmin.
    /// </summary>
    public static class OldSysAdmin
    {
        private const string BaseUrl = "SystemMaintenance";
        public const string SetUserToAccess = $"{BaseUrl}/SetUserToAccess";
        public const string StatusBanner = $"{BaseUrl}/StatusBanner";
        public const string AdminUsers = $"{BaseUrl}/AdminUsers";
        public const string OsiMaintenance = $"{BaseUrl}/OsiMaintenancePage";
    }
    #endregion

    /// <summary>
    /// Properties rather than constants, though the value is fixed; PreUserDownloadApp and
    /// PreUserJoinBrirobex build on them.
    /// </summary>
    public static string JoinBrirobex => "join-brirobex";
    public static string DownloadApp => "download-app";

    /// <summary>
    /// The id is appended unescaped. A null id gives "/properties/visited", and 3 gives
    /// "/properties/visited?propertyId=3".
    /// </summary>
    public static string VisitedProperties(long? propertyId = null) =>
        "/properties/visited" + (!propertyId.HasValue ? "" : $"?propertyId={propertyId}");

    #region Brirobex.Controllers.TaskTemplatesController

    /// <summary>
    /// Passing null makes EditTaskTemplate fall back to "new", giving "task-templates/new". An id
    /// of 12 gives "task-templates/12".
    /// </summary>
    public static string CreateTaskTemplate() => EditTaskTemplate(null);

    public static string EditTaskTemplate(long? templateId) => $"task-templates/{templateId?.ToString() ?? "new"}";
    #endregion
}
