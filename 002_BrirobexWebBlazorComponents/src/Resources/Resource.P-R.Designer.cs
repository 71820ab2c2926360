namespace Brirobex.WebBlazor.Components.Resources {
    public partial class Resource {
        
        public static string PlanFeaturesRiskReporting {
            get {
                return ResourceManager.GetString("PlanFeaturesRiskReporting", resourceCulture);
            }
        }
        
        public static string PlanFeaturesTaskFollowUpActions {
            get {
                return ResourceManager.GetString("PlanFeaturesTaskFollowUpActions", resourceCulture);
            }
        }
        
        public static string PlanFeaturesTaskReporting {
            get {
                return ResourceManager.GetString("PlanFeaturesTaskReporting", resourceCulture);
            }
        }
        
        public static string PlanFeaturesTasks {
            get {
                return ResourceManager.GetString("PlanFeaturesTasks", resourceCulture);
            }
        }
        
        public static string PlanFeaturesUploadDocuments {
            get {
                return ResourceManager.GetString("PlanFeaturesUploadDocuments", resourceCulture);
            }
        }
        
        public static string PlanLookingForSomethingMoreCustom {
            get {
                return ResourceManager.GetString("PlanLookingForSomethingMoreCustom", resourceCulture);
            }
        }
        
        public static string PlanPricingFormat {
            get {
                return ResourceManager.GetString("PlanPricingFormat", resourceCulture);
            }
        }
        
        public static string Plans {
            get {
                return ResourceManager.GetString("Plans", resourceCulture);
            }
        }
        
        public static string PlanUpdateYourPropertiesPlanAndReviewLicences {
            get {
                return ResourceManager.GetString("PlanUpdateYourPropertiesPlanAndReviewLicences", resourceCulture);
            }
        }
        
        public static string PleaseConfirmYourNameAndNumber {
            get {
                return ResourceManager.GetString("PleaseConfirmYourNameAndNumber", resourceCulture);
            }
        }
        
        public static string PleaseContactBeforeEntering1 {
            get {
                return ResourceManager.GetString("PleaseContactBeforeEntering1", resourceCulture);
            }
        }
        
        public static string PleaseContactBeforeEntering2 {
            get {
                return ResourceManager.GetString("PleaseContactBeforeEntering2", resourceCulture);
            }
        }
        
        public static string PleaseSelectYourJobTitle {
            get {
                return ResourceManager.GetString("PleaseSelectYourJobTitle", resourceCulture);
            }
        }
        
        public static string PleaseSpecify {
            get {
                return ResourceManager.GetString("PleaseSpecify", resourceCulture);
            }
        }
        
        public static string PleaseTryAnotherSearchOrFormat {
            get {
                return ResourceManager.GetString("PleaseTryAnotherSearchOrFormat", resourceCulture);
            }
        }
        
        public static string PossibleCompanyForUser {
            get {
                return ResourceManager.GetString("PossibleCompanyForUser", resourceCulture);
            }
        }
        
        public static string PossiblePropertiesForUser {
            get {
                return ResourceManager.GetString("PossiblePropertiesForUser", resourceCulture);
            }
        }
        
        public static string PotentialHarm {
            get {
                return ResourceManager.GetString("PotentialHarm", resourceCulture);
            }
        }
        
        public static string PotentialPaths {
            get {
                return ResourceManager.GetString("PotentialPaths", resourceCulture);
            }
        }
        
        public static string PotentialPathsSteps {
            get {
                return ResourceManager.GetString("PotentialPathsSteps", resourceCulture);
            }
        }
        
        public static string PotentialSeverity {
            get {
                return ResourceManager.GetString("PotentialSeverity", resourceCulture);
            }
        }
        
        public static string PremiumToUnlockThisFeature {
            get {
                return ResourceManager.GetString("PremiumToUnlockThisFeature", resourceCulture);
            }
        }
        
        public static string PrequalContractors {
            get {
                return ResourceManager.GetString("PrequalContractors", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PreviewChanges {
            get {
                return ResourceManager.GetString("PreviewChanges", resourceCulture);
            }
        }
        
        public static string Previous {
            get {
                return ResourceManager.GetString("Previous", resourceCulture);
            }
        }
        
        public static string Pricing {
            get {
                return ResourceManager.GetString("Pricing", resourceCulture);
            }
        }
        
        public static string PricingLowCase {
            get {
                return ResourceManager.GetString("PricingLowCase", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string Printing {
            get {
                return ResourceManager.GetString("Printing", resourceCulture);
            }
        }
        
        public static string Privacy {
            get {
                return ResourceManager.GetString("Privacy", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string PrivacyPolicyHeader {
            get {
                return ResourceManager.GetString("PrivacyPolicyHeader", resourceCulture);
            }
        }
        
        public static string Private {
            get {
                return ResourceManager.GetString("Private", resourceCulture);
            }
        }
        
        public static string ProcessingImage {
            get {
                return ResourceManager.GetString("ProcessingImage", resourceCulture);
            }
        }
        
        public static string Professional {
            get {
                return ResourceManager.GetString("Professional", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string ProfileSubtitle {
            get {
                return ResourceManager.GetString("ProfileSubtitle", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string PropertiesEnabled {
            get {
                return ResourceManager.GetString("PropertiesEnabled", resourceCulture);
            }
        }
        
        public static string PropertiesInvited {
            get {
                return ResourceManager.GetString("PropertiesInvited", resourceCulture);
            }
        }
        
        public static string PropertiesOfInterest {
            get {
                return ResourceManager.GetString("PropertiesOfInterest", resourceCulture);
            }
        }
        
        public static string PropertiesOneOrMore {
            get {
                return ResourceManager.GetString("PropertiesOneOrMore", resourceCulture);
            }
        }
        
        public static string PropertiesRecordingMovements {
            get {
                return ResourceManager.GetString("PropertiesRecordingMovements", resourceCulture);
            }
        }
        
        public static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        public static string PropertyAccess {
            get {
                return ResourceManager.GetString("PropertyAccess", resourceCulture);
            }
        }
        
        public static string PropertyAddress {
            get {
                return ResourceManager.GetString("PropertyAddress", resourceCulture);
            }
        }
        
        public static string PropertyAdmin {
            get {
                return ResourceManager.GetString("PropertyAdmin", resourceCulture);
            }
        }
        
        public static string PropertyAlreadyExists {
            get {
                return ResourceManager.GetString("PropertyAlreadyExists", resourceCulture);
            }
        }
        
        public static string PropertyBoundariesMoreThanXMetersApart {
            get {
                return ResourceManager.GetString("PropertyBoundariesMoreThanXMetersApart", resourceCulture);
            }
        }
        
        public static string PropertyContact {
            get {
                return ResourceManager.GetString("PropertyContact", resourceCulture);
            }
        }
        
        public static string PropertyContactInfo {
            get {
                return ResourceManager.GetString("PropertyContactInfo", resourceCulture);
            }
        }
        
        public static string PropertyCount {
            get {
                return ResourceManager.GetString("PropertyCount", resourceCulture);
            }
        }
        
        public static string PropertyCreated {
            get {
                return ResourceManager.GetString("PropertyCreated", resourceCulture);
            }
        }
        
        public static string PropertyDeleteWarning {
            get {
                return ResourceManager.GetString("PropertyDeleteWarning", resourceCulture);
            }
        }
        
        public static string PropertyGroup {
            get {
                return ResourceManager.GetString("PropertyGroup", resourceCulture);
            }
        }
        
        public static string PropertyHasNoTeams {
            get {
                return ResourceManager.GetString("PropertyHasNoTeams", resourceCulture);
            }
        }
        
        public static string PropertyHeader {
            get {
                return ResourceManager.GetString("PropertyHeader", resourceCulture);
            }
        }
        
        public static string PropertyIdCsv {
            get {
                return ResourceManager.GetString("PropertyIdCsv", resourceCulture);
            }
        }
        
        public static string PropertyIncidentHappenedOn {
            get {
                return ResourceManager.GetString("PropertyIncidentHappenedOn", resourceCulture);
            }
        }
        
        public static string PropertyInfo {
            get {
                return ResourceManager.GetString("PropertyInfo", resourceCulture);
            }
        }
        
        public static string PropertyInfoUpdated {
            get {
                return ResourceManager.GetString("PropertyInfoUpdated", resourceCulture);
            }
        }
        
        public static string PropertyInTrace {
            get {
                return ResourceManager.GetString("PropertyInTrace", resourceCulture);
            }
        }
        
        public static string PropertyJobsDescription {
            get {
                return ResourceManager.GetString("PropertyJobsDescription", resourceCulture);
            }
        }
        
        public static string PropertyJobsFeatureDescription {
            get {
                return ResourceManager.GetString("PropertyJobsFeatureDescription", resourceCulture);
            }
        }
        
        public static string PropertyJobsFeatureTagLine {
            get {
                return ResourceManager.GetString("PropertyJobsFeatureTagLine", resourceCulture);
            }
        }
        
        public static string PropertyJobsTitle {
            get {
                return ResourceManager.GetString("PropertyJobsTitle", resourceCulture);
            }
        }
        
        public static string PropertyLicences {
            get {
                return ResourceManager.GetString("PropertyLicences", resourceCulture);
            }
        }
        
        public static string PropertyLicencesActivatedPlural {
            get {
                return ResourceManager.GetString("PropertyLicencesActivatedPlural", resourceCulture);
            }
        }
        
        public static string PropertyLicencesActivatedSingular {
            get {
                return ResourceManager.GetString("PropertyLicencesActivatedSingular", resourceCulture);
            }
        }
        
        public static string PropertyLicencesDescription {
            get {
                return ResourceManager.GetString("PropertyLicencesDescription", resourceCulture);
            }
        }
        
        public static string PropertyLicencesPlural {
            get {
                return ResourceManager.GetString("PropertyLicencesPlural", resourceCulture);
            }
        }
        
        public static string PropertyLicencesSingular {
            get {
                return ResourceManager.GetString("PropertyLicencesSingular", resourceCulture);
            }
        }
        
        public static string PropertyName {
            get {
                return ResourceManager.GetString("PropertyName", resourceCulture);
            }
        }
        
        public static string PropertyNotInBrirobex {
            get {
                return ResourceManager.GetString("PropertyNotInBrirobex", resourceCulture);
            }
        }
        
        public static string PropertyNotInBrirobexHint {
            get {
                return ResourceManager.GetString("PropertyNotInBrirobexHint", resourceCulture);
            }
        }
        
        public static string PropertyNotInTrace {
            get {
                return ResourceManager.GetString("PropertyNotInTrace", resourceCulture);
            }
        }
        
        public static string PropertyOfInterest {
            get {
                return ResourceManager.GetString("PropertyOfInterest", resourceCulture);
            }
        }
        
        public static string PropertyPlan {
            get {
                return ResourceManager.GetString("PropertyPlan", resourceCulture);
            }
        }
        
        public static string PropertyReporting {
            get {
                return ResourceManager.GetString("PropertyReporting", resourceCulture);
            }
        }
        
        public static string PropertyReportWithType {
            get {
                return ResourceManager.GetString("PropertyReportWithType", resourceCulture);
            }
        }
        
        public static string PropertyRequired {
            get {
                return ResourceManager.GetString("PropertyRequired", resourceCulture);
            }
        }
        
        public static string PropertyRules {
            get {
                return ResourceManager.GetString("PropertyRules", resourceCulture);
            }
        }
        
        public static string PropertyRulesAddRule {
            get {
                return ResourceManager.GetString("PropertyRulesAddRule", resourceCulture);
            }
        }
        
        public static string PropertyRulesCopyRules {
            get {
                return ResourceManager.GetString("PropertyRulesCopyRules", resourceCulture);
            }
        }
        
        public static string PropertyRulesFileGuidelines {
            get {
                return ResourceManager.GetString("PropertyRulesFileGuidelines", resourceCulture);
            }
        }
        
        public static string PropertyRulesFileSizeWarning {
            get {
                return ResourceManager.GetString("PropertyRulesFileSizeWarning", resourceCulture);
            }
        }
        
        public static string PropertyRulesFileTypeWarning {
            get {
                return ResourceManager.GetString("PropertyRulesFileTypeWarning", resourceCulture);
            }
        }
        
        public static string PropertyRulesListDescription {
            get {
                return ResourceManager.GetString("PropertyRulesListDescription", resourceCulture);
            }
        }
        
        public static string PropertyRulesListHeader {
            get {
                return ResourceManager.GetString("PropertyRulesListHeader", resourceCulture);
            }
        }
        
        public static string PropertyRulesPreviewAcknowledgement {
            get {
                return ResourceManager.GetString("PropertyRulesPreviewAcknowledgement", resourceCulture);
            }
        }
        
        public static string PropertyRulesPreviewAgree {
            get {
                return ResourceManager.GetString("PropertyRulesPreviewAgree", resourceCulture);
            }
        }
        
        public static string PropertyRulesWarningDescription {
            get {
                return ResourceManager.GetString("PropertyRulesWarningDescription", resourceCulture);
            }
        }
        
        public static string PropertyRulesWarningPlaceholder {
            get {
                return ResourceManager.GetString("PropertyRulesWarningPlaceholder", resourceCulture);
            }
        }
        
        public static string PropertyShared {
            get {
                return ResourceManager.GetString("PropertyShared", resourceCulture);
            }
        }
        
        public static string PropertyStatus {
            get {
                return ResourceManager.GetString("PropertyStatus", resourceCulture);
            }
        }
        
        public static string PropertySubscription {
            get {
                return ResourceManager.GetString("PropertySubscription", resourceCulture);
            }
        }
        
        public static string PropertySubscriptionTypeCompleteDescription {
            get {
                return ResourceManager.GetString("PropertySubscriptionTypeCompleteDescription", resourceCulture);
            }
        }
        
        public static string PropertySubscriptionTypeCoreDescription {
            get {
                return ResourceManager.GetString("PropertySubscriptionTypeCoreDescription", resourceCulture);
            }
        }
        
        public static string PropertySubscriptionTypeEnterpriseDescription {
            get {
                return ResourceManager.GetString("PropertySubscriptionTypeEnterpriseDescription", resourceCulture);
            }
        }
        
        public static string PropertySubscriptionTypeFreeDescription {
            get {
                return ResourceManager.GetString("PropertySubscriptionTypeFreeDescription", resourceCulture);
            }
        }
        
        public static string PropertySuccessfullyDeleted {
            get {
                return ResourceManager.GetString("PropertySuccessfullyDeleted", resourceCulture);
            }
        }
        
        public static string PropertyTabCheckInQuestions {
            get {
                return ResourceManager.GetString("PropertyTabCheckInQuestions", resourceCulture);
            }
        }
        
        public static string PropertyTabCheckInRules {
            get {
                return ResourceManager.GetString("PropertyTabCheckInRules", resourceCulture);
            }
        }
        
        public static string PropertyTabEmergencyPlan {
            get {
                return ResourceManager.GetString("PropertyTabEmergencyPlan", resourceCulture);
            }
        }
        
        public static string PropertyTabIncidents {
            get {
                return ResourceManager.GetString("PropertyTabIncidents", resourceCulture);
            }
        }
        
        public static string PropertyTabJobs {
            get {
                return ResourceManager.GetString("PropertyTabJobs", resourceCulture);
            }
        }
        
        public static string PropertyTabKiosk {
            get {
                return ResourceManager.GetString("PropertyTabKiosk", resourceCulture);
            }
        }
        
        public static string PropertyTabMapping {
            get {
                return ResourceManager.GetString("PropertyTabMapping", resourceCulture);
            }
        }
        
        public static string PropertyTabRisks {
            get {
                return ResourceManager.GetString("PropertyTabRisks", resourceCulture);
            }
        }
        
        public static string PropertyTabSubscription {
            get {
                return ResourceManager.GetString("PropertyTabSubscription", resourceCulture);
            }
        }
        
        public static string PropertyTabTeams {
            get {
                return ResourceManager.GetString("PropertyTabTeams", resourceCulture);
            }
        }
        
        public static string PropertyTabVisitors {
            get {
                return ResourceManager.GetString("PropertyTabVisitors", resourceCulture);
            }
        }
        
        public static string PropertyType {
            get {
                return ResourceManager.GetString("PropertyType", resourceCulture);
            }
        }
        
        public static string PropertyUploadSuccessHeading {
            get {
                return ResourceManager.GetString("PropertyUploadSuccessHeading", resourceCulture);
            }
        }
        
        public static string PropertyUploadSuccessSubheading {
            get {
                return ResourceManager.GetString("PropertyUploadSuccessSubheading", resourceCulture);
            }
        }
        
        public static string ProvideAsMuchDetailAsYouCan {
            get {
                return ResourceManager.GetString("ProvideAsMuchDetailAsYouCan", resourceCulture);
            }
        }
        
        public static string Public {
            get {
                return ResourceManager.GetString("Public", resourceCulture);
            }
        }
        
        public static string PublicPropertyCantBeManagedByVisitingCompany {
            get {
                return ResourceManager.GetString("PublicPropertyCantBeManagedByVisitingCompany", resourceCulture);
            }
        }
        
        public static string QrCode {
            get {
                return ResourceManager.GetString("QrCode", resourceCulture);
            }
        }
        
        public static string QRCodeCheckIn {
            get {
                return ResourceManager.GetString("QRCodeCheckIn", resourceCulture);
            }
        }
        
        public static string QrCodeDescription {
            get {
                return ResourceManager.GetString("QrCodeDescription", resourceCulture);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        public static string Questions {
            get {
                return ResourceManager.GetString("Questions", resourceCulture);
            }
        }
        
        public static string QueuingInviteEmails {
            get {
                return ResourceManager.GetString("QueuingInviteEmails", resourceCulture);
            }
        }
        
        public static string RapidNumber {
            get {
                return ResourceManager.GetString("RapidNumber", resourceCulture);
            }
        }
        
        public static string ReadMore {
            get {
                return ResourceManager.GetString("ReadMore", resourceCulture);
            }
        }
        
        public static string Reason {
            get {
                return ResourceManager.GetString("Reason", resourceCulture);
            }
        }
        
        public static string Recalculate {
            get {
                return ResourceManager.GetString("Recalculate", resourceCulture);
            }
        }
        
        public static string RecalculatePropertyCircles {
            get {
                return ResourceManager.GetString("RecalculatePropertyCircles", resourceCulture);
            }
        }
        
        public static string Received {
            get {
                return ResourceManager.GetString("Received", resourceCulture);
            }
        }
        
        public static string RecordedMovement {
            get {
                return ResourceManager.GetString("RecordedMovement", resourceCulture);
            }
        }
        
        public static string RecordedMovements {
            get {
                return ResourceManager.GetString("RecordedMovements", resourceCulture);
            }
        }
        
        public static string RecordedMovementsText {
            get {
                return ResourceManager.GetString("RecordedMovementsText", resourceCulture);
            }
        }
        
        public static string RecordedMovementTooltip {
            get {
                return ResourceManager.GetString("RecordedMovementTooltip", resourceCulture);
            }
        }
        
        public static string Recording {
            get {
                return ResourceManager.GetString("Recording", resourceCulture);
            }
        }
        
        public static string RecordingEnabledProperties {
            get {
                return ResourceManager.GetString("RecordingEnabledProperties", resourceCulture);
            }
        }
        
        public static string RecordingTurnedOn {
            get {
                return ResourceManager.GetString("RecordingTurnedOn", resourceCulture);
            }
        }
        
        public static string RecordTheDetailsOfTheRisk {
            get {
                return ResourceManager.GetString("RecordTheDetailsOfTheRisk", resourceCulture);
            }
        }
        
        public static string Recurring {
            get {
                return ResourceManager.GetString("Recurring", resourceCulture);
            }
        }
        
        public static string RecurringTaskSubtitle {
            get {
                return ResourceManager.GetString("RecurringTaskSubtitle", resourceCulture);
            }
        }
        
        public static string Redirecting {
            get {
                return ResourceManager.GetString("Redirecting", resourceCulture);
            }
        }
        
        public static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshToUpdate {
            get {
                return ResourceManager.GetString("RefreshToUpdate", resourceCulture);
            }
        }
        
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        public static string RegistrationComplete {
            get {
                return ResourceManager.GetString("RegistrationComplete", resourceCulture);
            }
        }
        
        public static string RememberMe {
            get {
                return ResourceManager.GetString("RememberMe", resourceCulture);
            }
        }
        
        public static string RememberToCheckOutWhenYouLeaveMarkup {
            get {
                return ResourceManager.GetString("RememberToCheckOutWhenYouLeaveMarkup", resourceCulture);
            }
        }
        
        public static string ReminderCooldownMessageFormatPlural {
            get {
                return ResourceManager.GetString("ReminderCooldownMessageFormatPlural", resourceCulture);
            }
        }
        
        public static string ReminderCooldownMessageFormatSingular {
            get {
                return ResourceManager.GetString("ReminderCooldownMessageFormatSingular", resourceCulture);
            }
        }
        
        public static string ReminderNotApplicableDialogHeader {
            get {
                return ResourceManager.GetString("ReminderNotApplicableDialogHeader", resourceCulture);
            }
        }
        
        public static string ReminderNotApplicableDialogOnAnotherProperty {
            get {
                return ResourceManager.GetString("ReminderNotApplicableDialogOnAnotherProperty", resourceCulture);
            }
        }
        
        public static string ReminderNotApplicableDialogSubHeader {
            get {
                return ResourceManager.GetString("ReminderNotApplicableDialogSubHeader", resourceCulture);
            }
        }
        
        public static string ReminderNotApplicableDialogTheyCheckedIn {
            get {
                return ResourceManager.GetString("ReminderNotApplicableDialogTheyCheckedIn", resourceCulture);
            }
        }
        
        public static string ReminderNotApplicableDialogTheyDeparted {
            get {
                return ResourceManager.GetString("ReminderNotApplicableDialogTheyDeparted", resourceCulture);
            }
        }
        
        public static string ReminderSent {
            get {
                return ResourceManager.GetString("ReminderSent", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveAssigneeFromIncidentWarning {
            get {
                return ResourceManager.GetString("RemoveAssigneeFromIncidentWarning", resourceCulture);
            }
        }
        
        public static string RemoveContractorWarning {
            get {
                return ResourceManager.GetString("RemoveContractorWarning", resourceCulture);
            }
        }
        
        public static string Removed {
            get {
                return ResourceManager.GetString("Removed", resourceCulture);
            }
        }
        
        public static string RemoveDialogHeader {
            get {
                return ResourceManager.GetString("RemoveDialogHeader", resourceCulture);
            }
        }
        
        public static string RemovedMember {
            get {
                return ResourceManager.GetString("RemovedMember", resourceCulture);
            }
        }
        
        public static string RemoveDocumentVerification {
            get {
                return ResourceManager.GetString("RemoveDocumentVerification", resourceCulture);
            }
        }
        
        public static string RemovedTeamFormat {
            get {
                return ResourceManager.GetString("RemovedTeamFormat", resourceCulture);
            }
        }
        
        public static string RemoveInduction {
            get {
                return ResourceManager.GetString("RemoveInduction", resourceCulture);
            }
        }
        
        public static string RemoveItem {
            get {
                return ResourceManager.GetString("RemoveItem", resourceCulture);
            }
        }
        
        public static string RemoveManagingCompanyWarning {
            get {
                return ResourceManager.GetString("RemoveManagingCompanyWarning", resourceCulture);
            }
        }
        
        public static string RemoveMemberFromCompany {
            get {
                return ResourceManager.GetString("RemoveMemberFromCompany", resourceCulture);
            }
        }
        
        public static string RemoveMemberFromCompanyConfirmation {
            get {
                return ResourceManager.GetString("RemoveMemberFromCompanyConfirmation", resourceCulture);
            }
        }
        
        public static string RemovePin {
            get {
                return ResourceManager.GetString("RemovePin", resourceCulture);
            }
        }
        
        public static string RemovePropertyAdmin {
            get {
                return ResourceManager.GetString("RemovePropertyAdmin", resourceCulture);
            }
        }
        
        public static string RemoveTeamFormat {
            get {
                return ResourceManager.GetString("RemoveTeamFormat", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string Repeats {
            get {
                return ResourceManager.GetString("Repeats", resourceCulture);
            }
        }
        
        public static string RepeatsEvery {
            get {
                return ResourceManager.GetString("RepeatsEvery", resourceCulture);
            }
        }
        
        public static string ReportedBy {
            get {
                return ResourceManager.GetString("ReportedBy", resourceCulture);
            }
        }
        
        public static string Reporter {
            get {
                return ResourceManager.GetString("Reporter", resourceCulture);
            }
        }
        
        public static string Reporting {
            get {
                return ResourceManager.GetString("Reporting", resourceCulture);
            }
        }
        
        public static string ReportingSubheader {
            get {
                return ResourceManager.GetString("ReportingSubheader", resourceCulture);
            }
        }
        
        public static string ReportOfBiosecurityMovementsForAudits {
            get {
                return ResourceManager.GetString("ReportOfBiosecurityMovementsForAudits", resourceCulture);
            }
        }
        
        public static string RequestedToJoin {
            get {
                return ResourceManager.GetString("RequestedToJoin", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string RequiredStar {
            get {
                return ResourceManager.GetString("RequiredStar", resourceCulture);
            }
        }
        
        public static string Resend {
            get {
                return ResourceManager.GetString("Resend", resourceCulture);
            }
        }
        
        public static string ResendContactInviteNotAvailableExplanation {
            get {
                return ResourceManager.GetString("ResendContactInviteNotAvailableExplanation", resourceCulture);
            }
        }
        
        public static string ResendInvite {
            get {
                return ResourceManager.GetString("ResendInvite", resourceCulture);
            }
        }
        
        public static string ResendInviteNotAvailable {
            get {
                return ResourceManager.GetString("ResendInviteNotAvailable", resourceCulture);
            }
        }
        
        public static string ResendInviteNotAvailableExplanation {
            get {
                return ResourceManager.GetString("ResendInviteNotAvailableExplanation", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string ResetPassword {
            get {
                return ResourceManager.GetString("ResetPassword", resourceCulture);
            }
        }
        
        public static string ResetPasswordEmailSentInstructions {
            get {
                return ResourceManager.GetString("ResetPasswordEmailSentInstructions", resourceCulture);
            }
        }
        
        public static string ResetPasswordLinkEmailNotMatch {
            get {
                return ResourceManager.GetString("ResetPasswordLinkEmailNotMatch", resourceCulture);
            }
        }
        
        public static string ResetYourPassword {
            get {
                return ResourceManager.GetString("ResetYourPassword", resourceCulture);
            }
        }
        
        public static string ReviewAllRisks {
            get {
                return ResourceManager.GetString("ReviewAllRisks", resourceCulture);
            }
        }
        
        public static string ReviewedRisks {
            get {
                return ResourceManager.GetString("ReviewedRisks", resourceCulture);
            }
        }
        
        public static string Reviewing {
            get {
                return ResourceManager.GetString("Reviewing", resourceCulture);
            }
        }
        
        public static string Risk {
            get {
                return ResourceManager.GetString("Risk", resourceCulture);
            }
        }
        
        public static string RiskAlerts {
            get {
                return ResourceManager.GetString("RiskAlerts", resourceCulture);
            }
        }
        
        public static string RiskAlertsWarning {
            get {
                return ResourceManager.GetString("RiskAlertsWarning", resourceCulture);
            }
        }
        
        public static string RiskAndIncidentNotifications {
            get {
                return ResourceManager.GetString("RiskAndIncidentNotifications", resourceCulture);
            }
        }
        
        public static string RiskCalculateSeveritySectionSubtitlePart1 {
            get {
                return ResourceManager.GetString("RiskCalculateSeveritySectionSubtitlePart1", resourceCulture);
            }
        }
        
        public static string RiskCalculateSeveritySectionSubtitlePart2 {
            get {
                return ResourceManager.GetString("RiskCalculateSeveritySectionSubtitlePart2", resourceCulture);
            }
        }
        
        public static string RiskCategory {
            get {
                return ResourceManager.GetString("RiskCategory", resourceCulture);
            }
        }
        
        public static string RiskCouldNotBeLoadedItMayHaveBeenDeleted {
            get {
                return ResourceManager.GetString("RiskCouldNotBeLoadedItMayHaveBeenDeleted", resourceCulture);
            }
        }
        
        public static string RiskDescription {
            get {
                return ResourceManager.GetString("RiskDescription", resourceCulture);
            }
        }
        
        public static string RiskDetailsHintSentence {
            get {
                return ResourceManager.GetString("RiskDetailsHintSentence", resourceCulture);
            }
        }
        
        public static string RiskHistoryForX {
            get {
                return ResourceManager.GetString("RiskHistoryForX", resourceCulture);
            }
        }
        
        public static string RiskImage {
            get {
                return ResourceManager.GetString("RiskImage", resourceCulture);
            }
        }
        
        public static string RiskManagement {
            get {
                return ResourceManager.GetString("RiskManagement", resourceCulture);
            }
        }
        
        public static string RiskManagementActions {
            get {
                return ResourceManager.GetString("RiskManagementActions", resourceCulture);
            }
        }
        
        public static string RiskManagementSectionSubtitle {
            get {
                return ResourceManager.GetString("RiskManagementSectionSubtitle", resourceCulture);
            }
        }
        
        public static string RiskMap {
            get {
                return ResourceManager.GetString("RiskMap", resourceCulture);
            }
        }
        
        public static string RiskPotentialHarmExtremeEg {
            get {
                return ResourceManager.GetString("RiskPotentialHarmExtremeEg", resourceCulture);
            }
        }
        
        public static string RiskPotentialHarmInsignificantEg {
            get {
                return ResourceManager.GetString("RiskPotentialHarmInsignificantEg", resourceCulture);
            }
        }
        
        public static string RiskPotentialHarmMajorEg {
            get {
                return ResourceManager.GetString("RiskPotentialHarmMajorEg", resourceCulture);
            }
        }
        
        public static string RiskPotentialHarmMinorEg {
            get {
                return ResourceManager.GetString("RiskPotentialHarmMinorEg", resourceCulture);
            }
        }
        
        public static string RiskPotentialHarmModerateEg {
            get {
                return ResourceManager.GetString("RiskPotentialHarmModerateEg", resourceCulture);
            }
        }
        
        public static string RiskPrintedOnDateViewCurrentRisksInApp {
            get {
                return ResourceManager.GetString("RiskPrintedOnDateViewCurrentRisksInApp", resourceCulture);
            }
        }
        
        public static string RiskRestoredToPending {
            get {
                return ResourceManager.GetString("RiskRestoredToPending", resourceCulture);
            }
        }
        
        public static string Risks {
            get {
                return ResourceManager.GetString("Risks", resourceCulture);
            }
        }
        
        public static string RisksAndIncidents {
            get {
                return ResourceManager.GetString("RisksAndIncidents", resourceCulture);
            }
        }
        
        public static string RisksAssociated {
            get {
                return ResourceManager.GetString("RisksAssociated", resourceCulture);
            }
        }
        
        public static string RiskSeverityCriticalRecommendation {
            get {
                return ResourceManager.GetString("RiskSeverityCriticalRecommendation", resourceCulture);
            }
        }
        
        public static string RiskSeverityCriticalRecommendedTimeframe {
            get {
                return ResourceManager.GetString("RiskSeverityCriticalRecommendedTimeframe", resourceCulture);
            }
        }
    }
}
