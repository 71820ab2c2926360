namespace Brirobex.WebBlazor.Components.Resources {
    public partial class Resource {

        public static string RiskSeverityHighRecommendation {
            get {
                return ResourceManager.GetString("RiskSeverityHighRecommendation", resourceCulture);
            }
        }

        public static string RiskSeverityHighRecommendedTimeframe {
            get {
                return ResourceManager.GetString("RiskSeverityHighRecommendedTimeframe", resourceCulture);
            }
        }

        public static string RiskSeverityLowRecommendation {
            get {
                return ResourceManager.GetString("RiskSeverityLowRecommendation", resourceCulture);
            }
        }

        public static string RiskSeverityLowRecommendedTimeframe {
            get {
                return ResourceManager.GetString("RiskSeverityLowRecommendedTimeframe", resourceCulture);
            }
        }

        public static string RiskSeverityMediumRecommendation {
            get {
                return ResourceManager.GetString("RiskSeverityMediumRecommendation", resourceCulture);
            }
        }

        public static string RiskSeverityMediumRecommendedTimeframe {
            get {
                return ResourceManager.GetString("RiskSeverityMediumRecommendedTimeframe", resourceCulture);
            }
        }

        public static string RiskSeverityUndeterminedRecommendedTimeframe {
            get {
                return ResourceManager.GetString("RiskSeverityUndeterminedRecommendedTimeframe", resourceCulture);
            }
        }

        public static string RisksFeatureDescription {
            get {
                return ResourceManager.GetString("RisksFeatureDescription", resourceCulture);
            }
        }

        public static string RisksFeatureName {
            get {
                return ResourceManager.GetString("RisksFeatureName", resourceCulture);
            }
        }

        public static string RisksFeatureTagLine {
            get {
                return ResourceManager.GetString("RisksFeatureTagLine", resourceCulture);
            }
        }

        public static string RiskStatusEliminated {
            get {
                return ResourceManager.GetString("RiskStatusEliminated", resourceCulture);
            }
        }

        public static string RiskStatusMinimised {
            get {
                return ResourceManager.GetString("RiskStatusMinimised", resourceCulture);
            }
        }

        public static string RiskStatusMitigating {
            get {
                return ResourceManager.GetString("RiskStatusMitigating", resourceCulture);
            }
        }

        public static string RiskStatusPending {
            get {
                return ResourceManager.GetString("RiskStatusPending", resourceCulture);
            }
        }

        public static string RiskStatusSubtitle {
            get {
                return ResourceManager.GetString("RiskStatusSubtitle", resourceCulture);
            }
        }

        public static string RiskStatusUnmitigated {
            get {
                return ResourceManager.GetString("RiskStatusUnmitigated", resourceCulture);
            }
        }

        public static string RiskStatusUpdated {
            get {
                return ResourceManager.GetString("RiskStatusUpdated", resourceCulture);
            }
        }

        public static string RisksToAction {
            get {
                return ResourceManager.GetString("RisksToAction", resourceCulture);
            }
        }

        public static string RiskTemplates {
            get {
                return ResourceManager.GetString("RiskTemplates", resourceCulture);
            }
        }

        public static string RiskTemplatesExplanation {
            get {
                return ResourceManager.GetString("RiskTemplatesExplanation", resourceCulture);
            }
        }

        public static string RiskTitle {
            get {
                return ResourceManager.GetString("RiskTitle", resourceCulture);
            }
        }

        public static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }

        public static string Rule {
            get {
                return ResourceManager.GetString("Rule", resourceCulture);
            }
        }

        public static string Rules {
            get {
                return ResourceManager.GetString("Rules", resourceCulture);
            }
        }

        public static string RulesPreviewDescription {
            get {
                return ResourceManager.GetString("RulesPreviewDescription", resourceCulture);
            }
        }

        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }

        public static string SafetyInfoDetails {
            get {
                return ResourceManager.GetString("SafetyInfoDetails", resourceCulture);
            }
        }

        public static string SamePhoneUsersSelectionSubHeader {
            get {
                return ResourceManager.GetString("SamePhoneUsersSelectionSubHeader", resourceCulture);
            }
        }

        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string SaveAndConvert {
            get {
                return ResourceManager.GetString("SaveAndConvert", resourceCulture);
            }
        }

        public static string Saved {
            get {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }

        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }

        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        public static string SearchByIdAddressName {
            get {
                return ResourceManager.GetString("SearchByIdAddressName", resourceCulture);
            }
        }

        public static string SearchByPropertyId {
            get {
                return ResourceManager.GetString("SearchByPropertyId", resourceCulture);
            }
        }

        public static string SearchCleared {
            get {
                return ResourceManager.GetString("SearchCleared", resourceCulture);
            }
        }

        public static string SearchCompany {
            get {
                return ResourceManager.GetString("SearchCompany", resourceCulture);
            }
        }

        public static string SearchForATeam {
            get {
                return ResourceManager.GetString("SearchForATeam", resourceCulture);
            }
        }

        public static string SearchForTeam {
            get {
                return ResourceManager.GetString("SearchForTeam", resourceCulture);
            }
        }

        public static string SearchForTheProperty {
            get {
                return ResourceManager.GetString("SearchForTheProperty", resourceCulture);
            }
        }

        public static string SearchForUser {
            get {
                return ResourceManager.GetString("SearchForUser", resourceCulture);
            }
        }

        public static string SearchKeywords {
            get {
                return ResourceManager.GetString("SearchKeywords", resourceCulture);
            }
        }

        public static string SearchNotMatchResults {
            get {
                return ResourceManager.GetString("SearchNotMatchResults", resourceCulture);
            }
        }

        public static string SearchRisks {
            get {
                return ResourceManager.GetString("SearchRisks", resourceCulture);
            }
        }

        public static string SearchTasks {
            get {
                return ResourceManager.GetString("SearchTasks", resourceCulture);
            }
        }

        public static string SearchYourProperties {
            get {
                return ResourceManager.GetString("SearchYourProperties", resourceCulture);
            }
        }

        public static string SeeContractor {
            get {
                return ResourceManager.GetString("SeeContractor", resourceCulture);
            }
        }

        public static string SeeMore {
            get {
                return ResourceManager.GetString("SeeMore", resourceCulture);
            }
        }

        public static string SeeRisksAndRulesWhenCheckIn {
            get {
                return ResourceManager.GetString("SeeRisksAndRulesWhenCheckIn", resourceCulture);
            }
        }

        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        public static string SelectAColorForTemplate {
            get {
                return ResourceManager.GetString("SelectAColorForTemplate", resourceCulture);
            }
        }

        public static string SelectAColour {
            get {
                return ResourceManager.GetString("SelectAColour", resourceCulture);
            }
        }

        public static string SelectAJob {
            get {
                return ResourceManager.GetString("SelectAJob", resourceCulture);
            }
        }

        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }

        public static string SelectAllProperties {
            get {
                return ResourceManager.GetString("SelectAllProperties", resourceCulture);
            }
        }

        public static string SelectAnIndustry {
            get {
                return ResourceManager.GetString("SelectAnIndustry", resourceCulture);
            }
        }

        public static string SelectAnOption {
            get {
                return ResourceManager.GetString("SelectAnOption", resourceCulture);
            }
        }

        public static string SelectAPropertyToLinkToInBrirobex {
            get {
                return ResourceManager.GetString("SelectAPropertyToLinkToInBrirobex", resourceCulture);
            }
        }

        public static string SelectARiskTemplate {
            get {
                return ResourceManager.GetString("SelectARiskTemplate", resourceCulture);
            }
        }

        public static string SelectCategory {
            get {
                return ResourceManager.GetString("SelectCategory", resourceCulture);
            }
        }

        public static string SelectCompany {
            get {
                return ResourceManager.GetString("SelectCompany", resourceCulture);
            }
        }

        public static string SelectDate {
            get {
                return ResourceManager.GetString("SelectDate", resourceCulture);
            }
        }

        public static string SelectDateRange {
            get {
                return ResourceManager.GetString("SelectDateRange", resourceCulture);
            }
        }

        public static string SelectDates {
            get {
                return ResourceManager.GetString("SelectDates", resourceCulture);
            }
        }

        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }

        public static string SelectExportType {
            get {
                return ResourceManager.GetString("SelectExportType", resourceCulture);
            }
        }

        public static string SelectIfThisIsNotYourProperty {
            get {
                return ResourceManager.GetString("SelectIfThisIsNotYourProperty", resourceCulture);
            }
        }

        public static string SelectIfThisIsNotYourPropertyHtml {
            get {
                return ResourceManager.GetString("SelectIfThisIsNotYourPropertyHtml", resourceCulture);
            }
        }

        public static string SelectIndustry {
            get {
                return ResourceManager.GetString("SelectIndustry", resourceCulture);
            }
        }

        public static string SelectLocationFromList {
            get {
                return ResourceManager.GetString("SelectLocationFromList", resourceCulture);
            }
        }

        public static string SelectMarkerType {
            get {
                return ResourceManager.GetString("SelectMarkerType", resourceCulture);
            }
        }

        public static string SelectMarkerTypeDescription {
            get {
                return ResourceManager.GetString("SelectMarkerTypeDescription", resourceCulture);
            }
        }

        public static string SelectNextPrompt {
            get {
                return ResourceManager.GetString("SelectNextPrompt", resourceCulture);
            }
        }

        public static string SelectProperties {
            get {
                return ResourceManager.GetString("SelectProperties", resourceCulture);
            }
        }

        public static string SelectPropertiesToClaim {
            get {
                return ResourceManager.GetString("SelectPropertiesToClaim", resourceCulture);
            }
        }

        public static string SelectProperty {
            get {
                return ResourceManager.GetString("SelectProperty", resourceCulture);
            }
        }

        public static string SelectPropertyType {
            get {
                return ResourceManager.GetString("SelectPropertyType", resourceCulture);
            }
        }

        public static string SelectReportType {
            get {
                return ResourceManager.GetString("SelectReportType", resourceCulture);
            }
        }

        public static string SelectSeriousnessFromList {
            get {
                return ResourceManager.GetString("SelectSeriousnessFromList", resourceCulture);
            }
        }

        public static string SelectTeam {
            get {
                return ResourceManager.GetString("SelectTeam", resourceCulture);
            }
        }

        public static string SelectTeamMember {
            get {
                return ResourceManager.GetString("SelectTeamMember", resourceCulture);
            }
        }

        public static string SelectTeamToReport {
            get {
                return ResourceManager.GetString("SelectTeamToReport", resourceCulture);
            }
        }

        public static string SelectTemplate {
            get {
                return ResourceManager.GetString("SelectTemplate", resourceCulture);
            }
        }

        public static string SelectTheLikelihoodSomeoneWillComeInContact {
            get {
                return ResourceManager.GetString("SelectTheLikelihoodSomeoneWillComeInContact", resourceCulture);
            }
        }

        public static string SelectTheSeverityOfConsequence {
            get {
                return ResourceManager.GetString("SelectTheSeverityOfConsequence", resourceCulture);
            }
        }

        public static string SelectTime {
            get {
                return ResourceManager.GetString("SelectTime", resourceCulture);
            }
        }

        public static string SelectType {
            get {
                return ResourceManager.GetString("SelectType", resourceCulture);
            }
        }

        public static string SelectTypeFromList {
            get {
                return ResourceManager.GetString("SelectTypeFromList", resourceCulture);
            }
        }

        public static string SelectUnwantedAnswer {
            get {
                return ResourceManager.GetString("SelectUnwantedAnswer", resourceCulture);
            }
        }

        public static string SelectWhoIsCheckingOut {
            get {
                return ResourceManager.GetString("SelectWhoIsCheckingOut", resourceCulture);
            }
        }

        public static string SelectYourPlan {
            get {
                return ResourceManager.GetString("SelectYourPlan", resourceCulture);
            }
        }

        public static string SendAnInvite {
            get {
                return ResourceManager.GetString("SendAnInvite", resourceCulture);
            }
        }

        public static string SendEmail {
            get {
                return ResourceManager.GetString("SendEmail", resourceCulture);
            }
        }

        public static string SendingButtonText {
            get {
                return ResourceManager.GetString("SendingButtonText", resourceCulture);
            }
        }

        public static string SendInvite {
            get {
                return ResourceManager.GetString("SendInvite", resourceCulture);
            }
        }

        public static string SendInviteInfoText {
            get {
                return ResourceManager.GetString("SendInviteInfoText", resourceCulture);
            }
        }

        public static string SendInviteToNewUserInfoText {
            get {
                return ResourceManager.GetString("SendInviteToNewUserInfoText", resourceCulture);
            }
        }

        public static string SendMeBrirobexUpdates {
            get {
                return ResourceManager.GetString("SendMeBrirobexUpdates", resourceCulture);
            }
        }

        public static string SendReminder {
            get {
                return ResourceManager.GetString("SendReminder", resourceCulture);
            }
        }

        public static string SendReminderTogglePrompt {
            get {
                return ResourceManager.GetString("SendReminderTogglePrompt", resourceCulture);
            }
        }

        public static string Sent {
            get {
                return ResourceManager.GetString("Sent", resourceCulture);
            }
        }

        public static string SetBoundary {
            get {
                return ResourceManager.GetString("SetBoundary", resourceCulture);
            }
        }

        public static string SetCheckInRulesToHelpMarkup {
            get {
                return ResourceManager.GetString("SetCheckInRulesToHelpMarkup", resourceCulture);
            }
        }

        public static string SetDateForAutomaticRemovalOfRisk {
            get {
                return ResourceManager.GetString("SetDateForAutomaticRemovalOfRisk", resourceCulture);
            }
        }

        public static string SetLocation {
            get {
                return ResourceManager.GetString("SetLocation", resourceCulture);
            }
        }

        public static string SetPasswordHint {
            get {
                return ResourceManager.GetString("SetPasswordHint", resourceCulture);
            }
        }

        public static string SetPropertyAdmin {
            get {
                return ResourceManager.GetString("SetPropertyAdmin", resourceCulture);
            }
        }

        public static string SetPropertyContact {
            get {
                return ResourceManager.GetString("SetPropertyContact", resourceCulture);
            }
        }

        public static string SetTheLocationOfYourPropertysBoundary {
            get {
                return ResourceManager.GetString("SetTheLocationOfYourPropertysBoundary", resourceCulture);
            }
        }

        public static string SetTime {
            get {
                return ResourceManager.GetString("SetTime", resourceCulture);
            }
        }

        public static string Setup {
            get {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }

        public static string SetUpAndOpenKiosk {
            get {
                return ResourceManager.GetString("SetUpAndOpenKiosk", resourceCulture);
            }
        }

        public static string SetupByBrirobexIncomplete {
            get {
                return ResourceManager.GetString("SetupByBrirobexIncomplete", resourceCulture);
            }
        }

        public static string SetupByBrirobexIncompleteMissingEmailTemplate {
            get {
                return ResourceManager.GetString("SetupByBrirobexIncompleteMissingEmailTemplate", resourceCulture);
            }
        }

        public static string SetupProperties {
            get {
                return ResourceManager.GetString("SetupProperties", resourceCulture);
            }
        }

        public static string SetupYourCheckInQuestionsMarkup {
            get {
                return ResourceManager.GetString("SetupYourCheckInQuestionsMarkup", resourceCulture);
            }
        }

        public static string Severity {
            get {
                return ResourceManager.GetString("Severity", resourceCulture);
            }
        }

        public static string SeverityRating {
            get {
                return ResourceManager.GetString("SeverityRating", resourceCulture);
            }
        }

        public static string SeverityRatingCriticalCompletionTime {
            get {
                return ResourceManager.GetString("SeverityRatingCriticalCompletionTime", resourceCulture);
            }
        }

        public static string SeverityRatingCriticalDescription {
            get {
                return ResourceManager.GetString("SeverityRatingCriticalDescription", resourceCulture);
            }
        }

        public static string SeverityRatingCriticalRecommendation {
            get {
                return ResourceManager.GetString("SeverityRatingCriticalRecommendation", resourceCulture);
            }
        }

        public static string SeverityRatingHighCompletionTime {
            get {
                return ResourceManager.GetString("SeverityRatingHighCompletionTime", resourceCulture);
            }
        }

        public static string SeverityRatingHighDescription {
            get {
                return ResourceManager.GetString("SeverityRatingHighDescription", resourceCulture);
            }
        }

        public static string SeverityRatingHighRecommendation {
            get {
                return ResourceManager.GetString("SeverityRatingHighRecommendation", resourceCulture);
            }
        }

        public static string SeverityRatingLowCompletionTime {
            get {
                return ResourceManager.GetString("SeverityRatingLowCompletionTime", resourceCulture);
            }
        }

        public static string SeverityRatingLowDescription {
            get {
                return ResourceManager.GetString("SeverityRatingLowDescription", resourceCulture);
            }
        }

        public static string SeverityRatingLowRecommendation {
            get {
                return ResourceManager.GetString("SeverityRatingLowRecommendation", resourceCulture);
            }
        }

        public static string SeverityRatingMediumCompletionTime {
            get {
                return ResourceManager.GetString("SeverityRatingMediumCompletionTime", resourceCulture);
            }
        }

        public static string SeverityRatingMediumDescription {
            get {
                return ResourceManager.GetString("SeverityRatingMediumDescription", resourceCulture);
            }
        }

        public static string SeverityRatingMediumRecommendation {
            get {
                return ResourceManager.GetString("SeverityRatingMediumRecommendation", resourceCulture);
            }
        }

        public static string Shape {
            get {
                return ResourceManager.GetString("Shape", resourceCulture);
            }
        }

        public static string Share {
            get {
                return ResourceManager.GetString("Share", resourceCulture);
            }
        }

        public static string ShareAccess {
            get {
                return ResourceManager.GetString("ShareAccess", resourceCulture);
            }
        }

        public static string ShareAccessOfYourProperty {
            get {
                return ResourceManager.GetString("ShareAccessOfYourProperty", resourceCulture);
            }
        }

        public static string Shared {
            get {
                return ResourceManager.GetString("Shared", resourceCulture);
            }
        }

        public static string SharedMarketingListItem1 {
            get {
                return ResourceManager.GetString("SharedMarketingListItem1", resourceCulture);
            }
        }

        public static string SharedMarketingListItem2 {
            get {
                return ResourceManager.GetString("SharedMarketingListItem2", resourceCulture);
            }
        }

        public static string SharedMarketingListItem3 {
            get {
                return ResourceManager.GetString("SharedMarketingListItem3", resourceCulture);
            }
        }

        public static string ShareDocument {
            get {
                return ResourceManager.GetString("ShareDocument", resourceCulture);
            }
        }

        public static string ShareDocumentToOtherCompanies {
            get {
                return ResourceManager.GetString("ShareDocumentToOtherCompanies", resourceCulture);
            }
        }

        public static string SharedTaskErrorDetails {
            get {
                return ResourceManager.GetString("SharedTaskErrorDetails", resourceCulture);
            }
        }

        public static string SharedTaskErrorHeaderPart1 {
            get {
                return ResourceManager.GetString("SharedTaskErrorHeaderPart1", resourceCulture);
            }
        }

        public static string SharedTaskErrorHeaderPart2 {
            get {
                return ResourceManager.GetString("SharedTaskErrorHeaderPart2", resourceCulture);
            }
        }

        public static string SharedTaskErrorMessage {
            get {
                return ResourceManager.GetString("SharedTaskErrorMessage", resourceCulture);
            }
        }

        public static string SharedTaskSideBarHeader {
            get {
                return ResourceManager.GetString("SharedTaskSideBarHeader", resourceCulture);
            }
        }

        public static string SharedTaskViewTitle {
            get {
                return ResourceManager.GetString("SharedTaskViewTitle", resourceCulture);
            }
        }

        public static string SharedTo {
            get {
                return ResourceManager.GetString("SharedTo", resourceCulture);
            }
        }

        public static string SharedWith {
            get {
                return ResourceManager.GetString("SharedWith", resourceCulture);
            }
        }

        public static string ShareTasksWithYourTeam {
            get {
                return ResourceManager.GetString("ShareTasksWithYourTeam", resourceCulture);
            }
        }

        public static string ShareToVisitors {
            get {
                return ResourceManager.GetString("ShareToVisitors", resourceCulture);
            }
        }

        public static string ShareToVisitorsMessage {
            get {
                return ResourceManager.GetString("ShareToVisitorsMessage", resourceCulture);
            }
        }

        public static string ShortHour {
            get {
                return ResourceManager.GetString("ShortHour", resourceCulture);
            }
        }

        public static string ShortMins {
            get {
                return ResourceManager.GetString("ShortMins", resourceCulture);
            }
        }

        public static string ShouldBeTrainedFirstAider {
            get {
                return ResourceManager.GetString("ShouldBeTrainedFirstAider", resourceCulture);
            }
        }

        public static string Show {
            get {
                return ResourceManager.GetString("Show", resourceCulture);
            }
        }

        public static string ShowOnly {
            get {
                return ResourceManager.GetString("ShowOnly", resourceCulture);
            }
        }

        public static string ShowOnTheMapNoteEmergency {
            get {
                return ResourceManager.GetString("ShowOnTheMapNoteEmergency", resourceCulture);
            }
        }

        public static string ShowReportedRisks {
            get {
                return ResourceManager.GetString("ShowReportedRisks", resourceCulture);
            }
        }

        public static string ShowResult {
            get {
                return ResourceManager.GetString("ShowResult", resourceCulture);
            }
        }

        public static string ShowRisks {
            get {
                return ResourceManager.GetString("ShowRisks", resourceCulture);
            }
        }

        public static string ShowRisksWithPaidPropertyFeature {
            get {
                return ResourceManager.GetString("ShowRisksWithPaidPropertyFeature", resourceCulture);
            }
        }

        public static string SignIn {
            get {
                return ResourceManager.GetString("SignIn", resourceCulture);
            }
        }

        public static string SignInWith {
            get {
                return ResourceManager.GetString("SignInWith", resourceCulture);
            }
        }

        public static string SignInWithApple {
            get {
                return ResourceManager.GetString("SignInWithApple", resourceCulture);
            }
        }

        public static string SignInWithGoogle {
            get {
                return ResourceManager.GetString("SignInWithGoogle", resourceCulture);
            }
        }

        public static string SignInWithMicrosoft {
            get {
                return ResourceManager.GetString("SignInWithMicrosoft", resourceCulture);
            }
        }

        public static string SignUp {
            get {
                return ResourceManager.GetString("SignUp", resourceCulture);
            }
        }

        public static string SignUpIn2QuickSteps {
            get {
                return ResourceManager.GetString("SignUpIn2QuickSteps", resourceCulture);
            }
        }

        public static string SignUpWith {
            get {
                return ResourceManager.GetString("SignUpWith", resourceCulture);
            }
        }

        public static string SignUpWithApple {
            get {
                return ResourceManager.GetString("SignUpWithApple", resourceCulture);
            }
        }

        public static string SignUpWithGoogle {
            get {
                return ResourceManager.GetString("SignUpWithGoogle", resourceCulture);
            }
        }

        public static string SignUpWithMicrosoft {
            get {
                return ResourceManager.GetString("SignUpWithMicrosoft", resourceCulture);
            }
        }

        public static string SizeHectares {
            get {
                return ResourceManager.GetString("SizeHectares", resourceCulture);
            }
        }

        public static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }

        public static string SkipAll {
            get {
                return ResourceManager.GetString("SkipAll", resourceCulture);
            }
        }

        public static string SkipThisOne {
            get {
                return ResourceManager.GetString("SkipThisOne", resourceCulture);
            }
        }

        public static string Slash {
            get {
                return ResourceManager.GetString("Slash", resourceCulture);
            }
        }

        public static string SmsInviteLimitWarning {
            get {
                return ResourceManager.GetString("SmsInviteLimitWarning", resourceCulture);
            }
        }

        public static string SoIfYouThinkYourIndustryShouldBeInvolvedInOSISentence {
            get {
                return ResourceManager.GetString("SoIfYouThinkYourIndustryShouldBeInvolvedInOSISentence", resourceCulture);
            }
        }

        public static string SomethingBrokenAtOurEnd {
            get {
                return ResourceManager.GetString("SomethingBrokenAtOurEnd", resourceCulture);
            }
        }

        public static string SomethingIsntRight {
            get {
                return ResourceManager.GetString("SomethingIsntRight", resourceCulture);
            }
        }

        public static string SomethingWentWrong {
            get {
                return ResourceManager.GetString("SomethingWentWrong", resourceCulture);
            }
        }

        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }

        public static string SourceOfMaterial {
            get {
                return ResourceManager.GetString("SourceOfMaterial", resourceCulture);
            }
        }

        public static string SourceProperty {
            get {
                return ResourceManager.GetString("SourceProperty", resourceCulture);
            }
        }

        public static string SourcePropertyIndustryId {
            get {
                return ResourceManager.GetString("SourcePropertyIndustryId", resourceCulture);
            }
        }

        public static string SourcePropertyIsRequired {
            get {
                return ResourceManager.GetString("SourcePropertyIsRequired", resourceCulture);
            }
        }

        public static string SourcePropertyBrirobexId {
            get {
                return ResourceManager.GetString("SourcePropertyBrirobexId", resourceCulture);
            }
        }

        public static string SpaceAndOneOther {
            get {
                return ResourceManager.GetString("SpaceAndOneOther", resourceCulture);
            }
        }

        public static string SpaceAndXOthers {
            get {
                return ResourceManager.GetString("SpaceAndXOthers", resourceCulture);
            }
        }

        public static string Staff {
            get {
                return ResourceManager.GetString("Staff", resourceCulture);
            }
        }

        public static string StartByUploading {
            get {
                return ResourceManager.GetString("StartByUploading", resourceCulture);
            }
        }

        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }

        public static string StartDateRequired {
            get {
                return ResourceManager.GetString("StartDateRequired", resourceCulture);
            }
        }

        public static string StartSettingUp {
            get {
                return ResourceManager.GetString("StartSettingUp", resourceCulture);
            }
        }

        public static string StartYourFreeTrial {
            get {
                return ResourceManager.GetString("StartYourFreeTrial", resourceCulture);
            }
        }

        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string StatusBanner {
            get {
                return ResourceManager.GetString("StatusBanner", resourceCulture);
            }
        }

        public static string StatusUpdated {
            get {
                return ResourceManager.GetString("StatusUpdated", resourceCulture);
            }
        }

        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }

        public static string Steps {
            get {
                return ResourceManager.GetString("Steps", resourceCulture);
            }
        }

        public static string StepsBack {
            get {
                return ResourceManager.GetString("StepsBack", resourceCulture);
            }
        }

        public static string StepsForward {
            get {
                return ResourceManager.GetString("StepsForward", resourceCulture);
            }
        }

        public static string StepsTooltip {
            get {
                return ResourceManager.GetString("StepsTooltip", resourceCulture);
            }
        }

        public static string StepsToTake {
            get {
                return ResourceManager.GetString("StepsToTake", resourceCulture);
            }
        }

        public static string StopActingAs {
            get {
                return ResourceManager.GetString("StopActingAs", resourceCulture);
            }
        }

        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }

        public static string SubscriptionPageTitle {
            get {
                return ResourceManager.GetString("SubscriptionPageTitle", resourceCulture);
            }
        }

        public static string SubscriptionPricingFormat {
            get {
                return ResourceManager.GetString("SubscriptionPricingFormat", resourceCulture);
            }
        }

        public static string SubscriptionTypeComplete {
            get {
                return ResourceManager.GetString("SubscriptionTypeComplete", resourceCulture);
            }
        }

        public static string SubscriptionTypeCore {
            get {
                return ResourceManager.GetString("SubscriptionTypeCore", resourceCulture);
            }
        }

        public static string SubscriptionTypeEnterprise {
            get {
                return ResourceManager.GetString("SubscriptionTypeEnterprise", resourceCulture);
            }
        }

        public static string SubscriptionTypeFree {
            get {
                return ResourceManager.GetString("SubscriptionTypeFree", resourceCulture);
            }
        }

        public static string SuccessfullyDeleted {
            get {
                return ResourceManager.GetString("SuccessfullyDeleted", resourceCulture);
            }
        }

        public static string SuccessfullyInvitedContactFormat {
            get {
                return ResourceManager.GetString("SuccessfullyInvitedContactFormat", resourceCulture);
            }
        }

        public static string SuccessfullyInvitedContacts {
            get {
                return ResourceManager.GetString("SuccessfullyInvitedContacts", resourceCulture);
            }
        }

        public static string SuggestedBy {
            get {
                return ResourceManager.GetString("SuggestedBy", resourceCulture);
            }
        }

        public static string SuggestedProperties {
            get {
                return ResourceManager.GetString("SuggestedProperties", resourceCulture);
            }
        }

        public static string SuggestedPropertiesBannerSubtitlePlural {
            get {
                return ResourceManager.GetString("SuggestedPropertiesBannerSubtitlePlural", resourceCulture);
            }
        }

        public static string SuggestedPropertiesBannerSubtitleSingular {
            get {
                return ResourceManager.GetString("SuggestedPropertiesBannerSubtitleSingular", resourceCulture);
            }
        }

        public static string SuggestedPropertiesBannerTitleFormatPlural {
            get {
                return ResourceManager.GetString("SuggestedPropertiesBannerTitleFormatPlural", resourceCulture);
            }
        }

        public static string SuggestedPropertiesBannerTitleFormatSingular {
            get {
                return ResourceManager.GetString("SuggestedPropertiesBannerTitleFormatSingular", resourceCulture);
            }
        }

        public static string SuggestedPropertiesParagraph {
            get {
                return ResourceManager.GetString("SuggestedPropertiesParagraph", resourceCulture);
            }
        }

        public static string SuggestedPropertiesParagraphTwoHtml {
            get {
                return ResourceManager.GetString("SuggestedPropertiesParagraphTwoHtml", resourceCulture);
            }
        }

        public static string SuggestedPropertyDetails {
            get {
                return ResourceManager.GetString("SuggestedPropertyDetails", resourceCulture);
            }
        }

        public static string SuggestedPropertyHasToHaveSomeDetails {
            get {
                return ResourceManager.GetString("SuggestedPropertyHasToHaveSomeDetails", resourceCulture);
            }
        }

        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }

        public static string SupportingFiles {
            get {
                return ResourceManager.GetString("SupportingFiles", resourceCulture);
            }
        }

        public static string SupportingFilesDescriptionFormat {
            get {
                return ResourceManager.GetString("SupportingFilesDescriptionFormat", resourceCulture);
            }
        }
    }
}
