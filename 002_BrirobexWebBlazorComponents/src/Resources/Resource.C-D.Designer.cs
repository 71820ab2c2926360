namespace Brirobex.WebBlazor.Components.Resources {
    public partial class Resource {
        
        public static string CheckInQuestionNumber {
            get {
                return ResourceManager.GetString("CheckInQuestionNumber", resourceCulture);
            }
        }
        
        public static string CheckInQuestions {
            get {
                return ResourceManager.GetString("CheckInQuestions", resourceCulture);
            }
        }
        
        public static string CheckInQuestionsFeatureDescription {
            get {
                return ResourceManager.GetString("CheckInQuestionsFeatureDescription", resourceCulture);
            }
        }
        
        public static string CheckInQuestionsFeatureName {
            get {
                return ResourceManager.GetString("CheckInQuestionsFeatureName", resourceCulture);
            }
        }
        
        public static string CheckInQuestionsFeatureTagLine {
            get {
                return ResourceManager.GetString("CheckInQuestionsFeatureTagLine", resourceCulture);
            }
        }
        
        public static string CheckInQuestionsHeading {
            get {
                return ResourceManager.GetString("CheckInQuestionsHeading", resourceCulture);
            }
        }
        
        public static string CheckInQuestionsInfoText {
            get {
                return ResourceManager.GetString("CheckInQuestionsInfoText", resourceCulture);
            }
        }
        
        public static string CheckInQuestionType {
            get {
                return ResourceManager.GetString("CheckInQuestionType", resourceCulture);
            }
        }
        
        public static string CheckInRulesFeatureDescription {
            get {
                return ResourceManager.GetString("CheckInRulesFeatureDescription", resourceCulture);
            }
        }
        
        public static string CheckInRulesFeatureName {
            get {
                return ResourceManager.GetString("CheckInRulesFeatureName", resourceCulture);
            }
        }
        
        public static string CheckInRulesFeatureTagLine {
            get {
                return ResourceManager.GetString("CheckInRulesFeatureTagLine", resourceCulture);
            }
        }
        
        public static string CheckIns {
            get {
                return ResourceManager.GetString("CheckIns", resourceCulture);
            }
        }
        
        public static string CheckInTermsAndConditions {
            get {
                return ResourceManager.GetString("CheckInTermsAndConditions", resourceCulture);
            }
        }
        
        public static string ChecklistHeading {
            get {
                return ResourceManager.GetString("ChecklistHeading", resourceCulture);
            }
        }
        
        public static string ChecklistItem {
            get {
                return ResourceManager.GetString("ChecklistItem", resourceCulture);
            }
        }
        
        public static string ChecklistSection {
            get {
                return ResourceManager.GetString("ChecklistSection", resourceCulture);
            }
        }
        
        public static string CheckOut {
            get {
                return ResourceManager.GetString("CheckOut", resourceCulture);
            }
        }
        
        public static string CheckoutComplete {
            get {
                return ResourceManager.GetString("CheckoutComplete", resourceCulture);
            }
        }
        
        public static string CheckOutMainText {
            get {
                return ResourceManager.GetString("CheckOutMainText", resourceCulture);
            }
        }
        
        public static string CheckYourEmail {
            get {
                return ResourceManager.GetString("CheckYourEmail", resourceCulture);
            }
        }
        
        public static string ChooseToTrackMovements {
            get {
                return ResourceManager.GetString("ChooseToTrackMovements", resourceCulture);
            }
        }
        
        public static string ClaimablePropertiesBannerSubtitlePlural {
            get {
                return ResourceManager.GetString("ClaimablePropertiesBannerSubtitlePlural", resourceCulture);
            }
        }
        
        public static string ClaimablePropertiesBannerSubtitleSingular {
            get {
                return ResourceManager.GetString("ClaimablePropertiesBannerSubtitleSingular", resourceCulture);
            }
        }
        
        public static string ClaimablePropertiesBannerTitleFormatPlural {
            get {
                return ResourceManager.GetString("ClaimablePropertiesBannerTitleFormatPlural", resourceCulture);
            }
        }
        
        public static string ClaimablePropertiesBannerTitleFormatSingular {
            get {
                return ResourceManager.GetString("ClaimablePropertiesBannerTitleFormatSingular", resourceCulture);
            }
        }
        
        public static string ClaimCompany {
            get {
                return ResourceManager.GetString("ClaimCompany", resourceCulture);
            }
        }
        
        public static string ClaimCompanyWithCount {
            get {
                return ResourceManager.GetString("ClaimCompanyWithCount", resourceCulture);
            }
        }
        
        public static string Claimed {
            get {
                return ResourceManager.GetString("Claimed", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string ClearAll {
            get {
                return ResourceManager.GetString("ClearAll", resourceCulture);
            }
        }
        
        public static string ClearSearch {
            get {
                return ResourceManager.GetString("ClearSearch", resourceCulture);
            }
        }
        
        public static string ClickHere {
            get {
                return ResourceManager.GetString("ClickHere", resourceCulture);
            }
        }
        
        public static string ClickToInvite {
            get {
                return ResourceManager.GetString("ClickToInvite", resourceCulture);
            }
        }
        
        public static string ClickToUploadOrDragAndDrop {
            get {
                return ResourceManager.GetString("ClickToUploadOrDragAndDrop", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }
        
        public static string ClosedIncidentsOnly {
            get {
                return ResourceManager.GetString("ClosedIncidentsOnly", resourceCulture);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string CombinedSpreadsheet {
            get {
                return ResourceManager.GetString("CombinedSpreadsheet", resourceCulture);
            }
        }
        
        public static string CommaEtc {
            get {
                return ResourceManager.GetString("CommaEtc", resourceCulture);
            }
        }
        
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        public static string Companies {
            get {
                return ResourceManager.GetString("Companies", resourceCulture);
            }
        }
        
        public static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        public static string CompanyAdmin {
            get {
                return ResourceManager.GetString("CompanyAdmin", resourceCulture);
            }
        }
        
        public static string CompanyAlreadySelected {
            get {
                return ResourceManager.GetString("CompanyAlreadySelected", resourceCulture);
            }
        }
        
        public static string CompanyAvatar {
            get {
                return ResourceManager.GetString("CompanyAvatar", resourceCulture);
            }
        }
        
        public static string CompanyBillingDescription {
            get {
                return ResourceManager.GetString("CompanyBillingDescription", resourceCulture);
            }
        }
        
        public static string CompanyContact {
            get {
                return ResourceManager.GetString("CompanyContact", resourceCulture);
            }
        }
        
        public static string CompanyCreated {
            get {
                return ResourceManager.GetString("CompanyCreated", resourceCulture);
            }
        }
        
        public static string CompanyDescription {
            get {
                return ResourceManager.GetString("CompanyDescription", resourceCulture);
            }
        }
        
        public static string CompanyDetails {
            get {
                return ResourceManager.GetString("CompanyDetails", resourceCulture);
            }
        }
        
        public static string CompanyDocsSharingNoCompaniesFound {
            get {
                return ResourceManager.GetString("CompanyDocsSharingNoCompaniesFound", resourceCulture);
            }
        }
        
        public static string CompanyDocumentFileTooLargeWarning {
            get {
                return ResourceManager.GetString("CompanyDocumentFileTooLargeWarning", resourceCulture);
            }
        }
        
        public static string CompanyDocumentMaxCapacityReachedWarning {
            get {
                return ResourceManager.GetString("CompanyDocumentMaxCapacityReachedWarning", resourceCulture);
            }
        }
        
        public static string CompanyDocumentsFileNotAddedWarning {
            get {
                return ResourceManager.GetString("CompanyDocumentsFileNotAddedWarning", resourceCulture);
            }
        }
        
        public static string CompanyDocumentsMaxFileSize {
            get {
                return ResourceManager.GetString("CompanyDocumentsMaxFileSize", resourceCulture);
            }
        }
        
        public static string CompanyDocumentsNameNotEnteredWarning {
            get {
                return ResourceManager.GetString("CompanyDocumentsNameNotEnteredWarning", resourceCulture);
            }
        }
        
        public static string CompanyDocumentsWrongFileTypeWarning {
            get {
                return ResourceManager.GetString("CompanyDocumentsWrongFileTypeWarning", resourceCulture);
            }
        }
        
        public static string CompanyJobsDescription {
            get {
                return ResourceManager.GetString("CompanyJobsDescription", resourceCulture);
            }
        }
        
        public static string CompanyJobsTitle {
            get {
                return ResourceManager.GetString("CompanyJobsTitle", resourceCulture);
            }
        }
        
        public static string CompanyMembers {
            get {
                return ResourceManager.GetString("CompanyMembers", resourceCulture);
            }
        }
        
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        public static string CompanyNameAlreadyInUse {
            get {
                return ResourceManager.GetString("CompanyNameAlreadyInUse", resourceCulture);
            }
        }
        
        public static string CompanyProperties {
            get {
                return ResourceManager.GetString("CompanyProperties", resourceCulture);
            }
        }
        
        public static string CompanyPropertiesSubscriptionPlanNote {
            get {
                return ResourceManager.GetString("CompanyPropertiesSubscriptionPlanNote", resourceCulture);
            }
        }
        
        public static string CompanyRequestSent {
            get {
                return ResourceManager.GetString("CompanyRequestSent", resourceCulture);
            }
        }
        
        public static string CompanySettings {
            get {
                return ResourceManager.GetString("CompanySettings", resourceCulture);
            }
        }
        
        public static string CompanySettingsDescription {
            get {
                return ResourceManager.GetString("CompanySettingsDescription", resourceCulture);
            }
        }
        
        public static string CompanySettingsHeader {
            get {
                return ResourceManager.GetString("CompanySettingsHeader", resourceCulture);
            }
        }
        
        public static string CompanySize {
            get {
                return ResourceManager.GetString("CompanySize", resourceCulture);
            }
        }
        
        public static string CompleteRegistrationClickingNextAgree {
            get {
                return ResourceManager.GetString("CompleteRegistrationClickingNextAgree", resourceCulture);
            }
        }
        
        public static string ConditionsOfEntry {
            get {
                return ResourceManager.GetString("ConditionsOfEntry", resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmArchiveCompanyDocumentHeading {
            get {
                return ResourceManager.GetString("ConfirmArchiveCompanyDocumentHeading", resourceCulture);
            }
        }
        
        public static string ConfirmArchiveCompanyDocumentMessage {
            get {
                return ResourceManager.GetString("ConfirmArchiveCompanyDocumentMessage", resourceCulture);
            }
        }
        
        public static string ConfirmArchiveIncidentSubHeading {
            get {
                return ResourceManager.GetString("ConfirmArchiveIncidentSubHeading", resourceCulture);
            }
        }
        
        public static string ConfirmArchiveSubHeading {
            get {
                return ResourceManager.GetString("ConfirmArchiveSubHeading", resourceCulture);
            }
        }
        
        public static string ConfirmCheckOut {
            get {
                return ResourceManager.GetString("ConfirmCheckOut", resourceCulture);
            }
        }
        
        public static string ConfirmCopy {
            get {
                return ResourceManager.GetString("ConfirmCopy", resourceCulture);
            }
        }
        
        public static string ConfirmDelete {
            get {
                return ResourceManager.GetString("ConfirmDelete", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteBlock {
            get {
                return ResourceManager.GetString("ConfirmDeleteBlock", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteContactPropertiesHeading {
            get {
                return ResourceManager.GetString("ConfirmDeleteContactPropertiesHeading", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteContactPropertiesText {
            get {
                return ResourceManager.GetString("ConfirmDeleteContactPropertiesText", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteGroupFormatMarkup {
            get {
                return ResourceManager.GetString("ConfirmDeleteGroupFormatMarkup", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteOsiPropertyText {
            get {
                return ResourceManager.GetString("ConfirmDeleteOsiPropertyText", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteProperty {
            get {
                return ResourceManager.GetString("ConfirmDeleteProperty", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteSubHeading {
            get {
                return ResourceManager.GetString("ConfirmDeleteSubHeading", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteTeam {
            get {
                return ResourceManager.GetString("ConfirmDeleteTeam", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteTeamMember {
            get {
                return ResourceManager.GetString("ConfirmDeleteTeamMember", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteTeamMemberFormatMarkup {
            get {
                return ResourceManager.GetString("ConfirmDeleteTeamMemberFormatMarkup", resourceCulture);
            }
        }
        
        public static string ConfirmDetails {
            get {
                return ResourceManager.GetString("ConfirmDetails", resourceCulture);
            }
        }
        
        public static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        
        public static string ConfirmRecordingHeading {
            get {
                return ResourceManager.GetString("ConfirmRecordingHeading", resourceCulture);
            }
        }
        
        public static string ConfirmRecordingMessage {
            get {
                return ResourceManager.GetString("ConfirmRecordingMessage", resourceCulture);
            }
        }
        
        public static string ConfirmRemoveSubHeading {
            get {
                return ResourceManager.GetString("ConfirmRemoveSubHeading", resourceCulture);
            }
        }
        
        public static string ConfirmRemoveTeam {
            get {
                return ResourceManager.GetString("ConfirmRemoveTeam", resourceCulture);
            }
        }
        
        public static string ConfirmUnsavedDialogContinue {
            get {
                return ResourceManager.GetString("ConfirmUnsavedDialogContinue", resourceCulture);
            }
        }
        
        public static string ConfirmUnsavedDialogDiscard {
            get {
                return ResourceManager.GetString("ConfirmUnsavedDialogDiscard", resourceCulture);
            }
        }
        
        public static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        public static string ConnectionInsights {
            get {
                return ResourceManager.GetString("ConnectionInsights", resourceCulture);
            }
        }
        
        public static string Connections {
            get {
                return ResourceManager.GetString("Connections", resourceCulture);
            }
        }
        
        public static string ConnectionTracing {
            get {
                return ResourceManager.GetString("ConnectionTracing", resourceCulture);
            }
        }
        
        public static string ConnectionTracingContactAddress {
            get {
                return ResourceManager.GetString("ConnectionTracingContactAddress", resourceCulture);
            }
        }
        
        public static string ConnectionTracingContactEmailAddress {
            get {
                return ResourceManager.GetString("ConnectionTracingContactEmailAddress", resourceCulture);
            }
        }
        
        public static string ConnectionTracingContactFirstName {
            get {
                return ResourceManager.GetString("ConnectionTracingContactFirstName", resourceCulture);
            }
        }
        
        public static string ConnectionTracingContactLastName {
            get {
                return ResourceManager.GetString("ConnectionTracingContactLastName", resourceCulture);
            }
        }
        
        public static string ConnectionTracingContactPhoneNumber {
            get {
                return ResourceManager.GetString("ConnectionTracingContactPhoneNumber", resourceCulture);
            }
        }
        
        public static string ConnectionTracingCsvFileNamePrefix {
            get {
                return ResourceManager.GetString("ConnectionTracingCsvFileNamePrefix", resourceCulture);
            }
        }
        
        public static string Consequence {
            get {
                return ResourceManager.GetString("Consequence", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string ContactAdminToTurnOnBilling {
            get {
                return ResourceManager.GetString("ContactAdminToTurnOnBilling", resourceCulture);
            }
        }
        
        public static string ContactDetails {
            get {
                return ResourceManager.GetString("ContactDetails", resourceCulture);
            }
        }
        
        public static string ContactEmail {
            get {
                return ResourceManager.GetString("ContactEmail", resourceCulture);
            }
        }
        
        public static string ContactNameOptional {
            get {
                return ResourceManager.GetString("ContactNameOptional", resourceCulture);
            }
        }
        
        public static string ContactPhone {
            get {
                return ResourceManager.GetString("ContactPhone", resourceCulture);
            }
        }
        
        public static string Contacts {
            get {
                return ResourceManager.GetString("Contacts", resourceCulture);
            }
        }
        
        public static string ContactSupport {
            get {
                return ResourceManager.GetString("ContactSupport", resourceCulture);
            }
        }
        
        public static string ContactUs {
            get {
                return ResourceManager.GetString("ContactUs", resourceCulture);
            }
        }
        
        public static string ContactUsMarkup {
            get {
                return ResourceManager.GetString("ContactUsMarkup", resourceCulture);
            }
        }
        
        public static string ContactUsToUpgradeDocumentSharing {
            get {
                return ResourceManager.GetString("ContactUsToUpgradeDocumentSharing", resourceCulture);
            }
        }
        
        public static string ContactYourIndustryBodyDirectlySentence {
            get {
                return ResourceManager.GetString("ContactYourIndustryBodyDirectlySentence", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string ContinueEditing {
            get {
                return ResourceManager.GetString("ContinueEditing", resourceCulture);
            }
        }
        
        public static string ContinueWith {
            get {
                return ResourceManager.GetString("ContinueWith", resourceCulture);
            }
        }
        
        public static string Contractor {
            get {
                return ResourceManager.GetString("Contractor", resourceCulture);
            }
        }
        
        public static string ContractorAdded {
            get {
                return ResourceManager.GetString("ContractorAdded", resourceCulture);
            }
        }
        
        public static string ContractorAlreadyExistsError {
            get {
                return ResourceManager.GetString("ContractorAlreadyExistsError", resourceCulture);
            }
        }
        
        public static string ContractorHasNoDocuments {
            get {
                return ResourceManager.GetString("ContractorHasNoDocuments", resourceCulture);
            }
        }
        
        public static string ContractorNotAcceptedBannerSubtitle {
            get {
                return ResourceManager.GetString("ContractorNotAcceptedBannerSubtitle", resourceCulture);
            }
        }
        
        public static string ContractorNotAcceptedBannerTitle {
            get {
                return ResourceManager.GetString("ContractorNotAcceptedBannerTitle", resourceCulture);
            }
        }
        
        public static string Contractors {
            get {
                return ResourceManager.GetString("Contractors", resourceCulture);
            }
        }
        
        public static string ContributingFactors {
            get {
                return ResourceManager.GetString("ContributingFactors", resourceCulture);
            }
        }
        
        public static string ContributingFactorsOptional {
            get {
                return ResourceManager.GetString("ContributingFactorsOptional", resourceCulture);
            }
        }
        
        public static string ConvertedActions {
            get {
                return ResourceManager.GetString("ConvertedActions", resourceCulture);
            }
        }
        
        public static string ConvertToRisk {
            get {
                return ResourceManager.GetString("ConvertToRisk", resourceCulture);
            }
        }
        
        public static string ConvertToTask {
            get {
                return ResourceManager.GetString("ConvertToTask", resourceCulture);
            }
        }
        
        public static string ConvertToTaskConfirmUnsavedDialogSubHeading {
            get {
                return ResourceManager.GetString("ConvertToTaskConfirmUnsavedDialogSubHeading", resourceCulture);
            }
        }
        
        public static string CopiedSuccessfully {
            get {
                return ResourceManager.GetString("CopiedSuccessfully", resourceCulture);
            }
        }
        
        public static string Copying {
            get {
                return ResourceManager.GetString("Copying", resourceCulture);
            }
        }
        
        public static string CopyJobs {
            get {
                return ResourceManager.GetString("CopyJobs", resourceCulture);
            }
        }
        
        public static string CopyJobsSelectProperties {
            get {
                return ResourceManager.GetString("CopyJobsSelectProperties", resourceCulture);
            }
        }
        
        public static string CopyJobsWarning {
            get {
                return ResourceManager.GetString("CopyJobsWarning", resourceCulture);
            }
        }
        
        public static string CopyPropertyRules {
            get {
                return ResourceManager.GetString("CopyPropertyRules", resourceCulture);
            }
        }
        
        public static string CopyPropertyRulesSelectProperties {
            get {
                return ResourceManager.GetString("CopyPropertyRulesSelectProperties", resourceCulture);
            }
        }
        
        public static string CopyPropertyRulesWarning {
            get {
                return ResourceManager.GetString("CopyPropertyRulesWarning", resourceCulture);
            }
        }
        
        public static string CopyQuestions {
            get {
                return ResourceManager.GetString("CopyQuestions", resourceCulture);
            }
        }
        
        public static string CopyQuestionsSelectProperties {
            get {
                return ResourceManager.GetString("CopyQuestionsSelectProperties", resourceCulture);
            }
        }
        
        public static string CopyQuestionsWarning {
            get {
                return ResourceManager.GetString("CopyQuestionsWarning", resourceCulture);
            }
        }
        
        public static string CopyRisk {
            get {
                return ResourceManager.GetString("CopyRisk", resourceCulture);
            }
        }
        
        public static string CopyRiskDialogHeading {
            get {
                return ResourceManager.GetString("CopyRiskDialogHeading", resourceCulture);
            }
        }
        
        public static string CopyRiskDialogSubHeading {
            get {
                return ResourceManager.GetString("CopyRiskDialogSubHeading", resourceCulture);
            }
        }
        
        public static string CopyRiskSubHeading {
            get {
                return ResourceManager.GetString("CopyRiskSubHeading", resourceCulture);
            }
        }
        
        public static string CopyRiskWarning {
            get {
                return ResourceManager.GetString("CopyRiskWarning", resourceCulture);
            }
        }
        
        public static string CopyToProperties {
            get {
                return ResourceManager.GetString("CopyToProperties", resourceCulture);
            }
        }
        
        public static string CouldntRemove {
            get {
                return ResourceManager.GetString("CouldntRemove", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateACompany {
            get {
                return ResourceManager.GetString("CreateACompany", resourceCulture);
            }
        }
        
        public static string CreateAnAccount {
            get {
                return ResourceManager.GetString("CreateAnAccount", resourceCulture);
            }
        }
        
        public static string CreateAndInvite {
            get {
                return ResourceManager.GetString("CreateAndInvite", resourceCulture);
            }
        }
        
        public static string CreateAPropertyButtonText {
            get {
                return ResourceManager.GetString("CreateAPropertyButtonText", resourceCulture);
            }
        }
        
        public static string CreateAPropertyDescription {
            get {
                return ResourceManager.GetString("CreateAPropertyDescription", resourceCulture);
            }
        }
        
        public static string CreateATaskButtonText {
            get {
                return ResourceManager.GetString("CreateATaskButtonText", resourceCulture);
            }
        }
        
        public static string CreateATaskDescription {
            get {
                return ResourceManager.GetString("CreateATaskDescription", resourceCulture);
            }
        }
        
        public static string CreateATaskTemplate {
            get {
                return ResourceManager.GetString("CreateATaskTemplate", resourceCulture);
            }
        }
        
        public static string CreateCompany {
            get {
                return ResourceManager.GetString("CreateCompany", resourceCulture);
            }
        }
        
        public static string CreateCompanyPrompt {
            get {
                return ResourceManager.GetString("CreateCompanyPrompt", resourceCulture);
            }
        }
        
        public static string CreateCompanyTitle {
            get {
                return ResourceManager.GetString("CreateCompanyTitle", resourceCulture);
            }
        }
        
        public static string CreateCopy {
            get {
                return ResourceManager.GetString("CreateCopy", resourceCulture);
            }
        }
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string CreatedAfter {
            get {
                return ResourceManager.GetString("CreatedAfter", resourceCulture);
            }
        }
        
        public static string CreatedBefore {
            get {
                return ResourceManager.GetString("CreatedBefore", resourceCulture);
            }
        }
        
        public static string CreatedBy {
            get {
                return ResourceManager.GetString("CreatedBy", resourceCulture);
            }
        }
        
        public static string CreatedByCreator {
            get {
                return ResourceManager.GetString("CreatedByCreator", resourceCulture);
            }
        }
        
        public static string CreateNewTask {
            get {
                return ResourceManager.GetString("CreateNewTask", resourceCulture);
            }
        }
        
        public static string CreateNewTaskDescription {
            get {
                return ResourceManager.GetString("CreateNewTaskDescription", resourceCulture);
            }
        }
        
        public static string CreateOrLinkTasks {
            get {
                return ResourceManager.GetString("CreateOrLinkTasks", resourceCulture);
            }
        }
        
        public static string CreateOrLinkTasksDescription {
            get {
                return ResourceManager.GetString("CreateOrLinkTasksDescription", resourceCulture);
            }
        }
        
        public static string CreatePassword {
            get {
                return ResourceManager.GetString("CreatePassword", resourceCulture);
            }
        }
        
        public static string CreatePasswordDescription {
            get {
                return ResourceManager.GetString("CreatePasswordDescription", resourceCulture);
            }
        }
        
        public static string CreateProperty {
            get {
                return ResourceManager.GetString("CreateProperty", resourceCulture);
            }
        }
        
        public static string CreateQuestion {
            get {
                return ResourceManager.GetString("CreateQuestion", resourceCulture);
            }
        }
        
        public static string CreateTaskTitle {
            get {
                return ResourceManager.GetString("CreateTaskTitle", resourceCulture);
            }
        }
        
        public static string CreateTemplate {
            get {
                return ResourceManager.GetString("CreateTemplate", resourceCulture);
            }
        }
        
        public static string CreateYourAccount {
            get {
                return ResourceManager.GetString("CreateYourAccount", resourceCulture);
            }
        }
        
        public static string CreateYourCompany {
            get {
                return ResourceManager.GetString("CreateYourCompany", resourceCulture);
            }
        }
        
        public static string CreateYourPassword {
            get {
                return ResourceManager.GetString("CreateYourPassword", resourceCulture);
            }
        }
        
        public static string Crop {
            get {
                return ResourceManager.GetString("Crop", resourceCulture);
            }
        }
        
        public static string Csv {
            get {
                return ResourceManager.GetString("Csv", resourceCulture);
            }
        }
        
        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        public static string CurrentArrivals {
            get {
                return ResourceManager.GetString("CurrentArrivals", resourceCulture);
            }
        }
        
        public static string CurrentCheckIns {
            get {
                return ResourceManager.GetString("CurrentCheckIns", resourceCulture);
            }
        }
        
        public static string CurrentPassword {
            get {
                return ResourceManager.GetString("CurrentPassword", resourceCulture);
            }
        }
        
        public static string CurrentPlan {
            get {
                return ResourceManager.GetString("CurrentPlan", resourceCulture);
            }
        }
        
        public static string CustomerStories {
            get {
                return ResourceManager.GetString("CustomerStories", resourceCulture);
            }
        }
        
        public static string CustomerSupport {
            get {
                return ResourceManager.GetString("CustomerSupport", resourceCulture);
            }
        }
        
        public static string CustomIntegrations {
            get {
                return ResourceManager.GetString("CustomIntegrations", resourceCulture);
            }
        }
        
        public static string Dashboard {
            get {
                return ResourceManager.GetString("Dashboard", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string DateAdded {
            get {
                return ResourceManager.GetString("DateAdded", resourceCulture);
            }
        }
        
        public static string DateCreated {
            get {
                return ResourceManager.GetString("DateCreated", resourceCulture);
            }
        }
        
        public static string DateRange {
            get {
                return ResourceManager.GetString("DateRange", resourceCulture);
            }
        }
        
        public static string DateReported {
            get {
                return ResourceManager.GetString("DateReported", resourceCulture);
            }
        }
        
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        public static string DayAgo {
            get {
                return ResourceManager.GetString("DayAgo", resourceCulture);
            }
        }
        
        public static string DayPlural {
            get {
                return ResourceManager.GetString("DayPlural", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string DaysAgo {
            get {
                return ResourceManager.GetString("DaysAgo", resourceCulture);
            }
        }
        
        public static string DaySingular {
            get {
                return ResourceManager.GetString("DaySingular", resourceCulture);
            }
        }
        
        public static string DaysLost {
            get {
                return ResourceManager.GetString("DaysLost", resourceCulture);
            }
        }
        
        public static string Declined {
            get {
                return ResourceManager.GetString("Declined", resourceCulture);
            }
        }
        
        public static string DeclinedInvite {
            get {
                return ResourceManager.GetString("DeclinedInvite", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string DefaultCsvUploadErrorPromptPlural {
            get {
                return ResourceManager.GetString("DefaultCsvUploadErrorPromptPlural", resourceCulture);
            }
        }
        
        public static string DefaultCsvUploadErrorPromptSingular {
            get {
                return ResourceManager.GetString("DefaultCsvUploadErrorPromptSingular", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }
        
        public static string DeleteDialogHeader {
            get {
                return ResourceManager.GetString("DeleteDialogHeader", resourceCulture);
            }
        }
        
        public static string DeleteDialogSubHeadingFormat {
            get {
                return ResourceManager.GetString("DeleteDialogSubHeadingFormat", resourceCulture);
            }
        }
        
        public static string DeleteFile {
            get {
                return ResourceManager.GetString("DeleteFile", resourceCulture);
            }
        }
        
        public static string DeleteImage {
            get {
                return ResourceManager.GetString("DeleteImage", resourceCulture);
            }
        }
        
        public static string DeleteLocationOfInterestHeading {
            get {
                return ResourceManager.GetString("DeleteLocationOfInterestHeading", resourceCulture);
            }
        }
        
        public static string DeleteProperty {
            get {
                return ResourceManager.GetString("DeleteProperty", resourceCulture);
            }
        }
        
        public static string DeletePropertyHeader {
            get {
                return ResourceManager.GetString("DeletePropertyHeader", resourceCulture);
            }
        }
        
        public static string DeleteUser {
            get {
                return ResourceManager.GetString("DeleteUser", resourceCulture);
            }
        }
        
        public static string DeletionFailed {
            get {
                return ResourceManager.GetString("DeletionFailed", resourceCulture);
            }
        }
        
        public static string Deny {
            get {
                return ResourceManager.GetString("Deny", resourceCulture);
            }
        }
        
        public static string Departure {
            get {
                return ResourceManager.GetString("Departure", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DeselectAllProperties {
            get {
                return ResourceManager.GetString("DeselectAllProperties", resourceCulture);
            }
        }
    }
}
