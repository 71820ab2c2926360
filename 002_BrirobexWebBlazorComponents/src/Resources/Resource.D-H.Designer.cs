namespace Brirobex.WebBlazor.Components.Resources {
    public partial class Resource {
        
        public static string Destination {
            get {
                return ResourceManager.GetString("Destination", resourceCulture);
            }
        }
        
        public static string DestinationProperty {
            get {
                return ResourceManager.GetString("DestinationProperty", resourceCulture);
            }
        }
        
        public static string DestinationPropertyIndustryId {
            get {
                return ResourceManager.GetString("DestinationPropertyIndustryId", resourceCulture);
            }
        }
        
        public static string DestinationPropertyIsRequired {
            get {
                return ResourceManager.GetString("DestinationPropertyIsRequired", resourceCulture);
            }
        }
        
        public static string DestinationPropertyBrirobexId {
            get {
                return ResourceManager.GetString("DestinationPropertyBrirobexId", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DetailsOfMovement {
            get {
                return ResourceManager.GetString("DetailsOfMovement", resourceCulture);
            }
        }
        
        public static string DisableCheckInOutNotifications {
            get {
                return ResourceManager.GetString("DisableCheckInOutNotifications", resourceCulture);
            }
        }
        
        public static string DisableMonitoring {
            get {
                return ResourceManager.GetString("DisableMonitoring", resourceCulture);
            }
        }
        
        public static string DisableRiskAlertsForThisProperty {
            get {
                return ResourceManager.GetString("DisableRiskAlertsForThisProperty", resourceCulture);
            }
        }
        
        public static string DiscardChanges {
            get {
                return ResourceManager.GetString("DiscardChanges", resourceCulture);
            }
        }
        
        public static string DiscardChangesQuestion {
            get {
                return ResourceManager.GetString("DiscardChangesQuestion", resourceCulture);
            }
        }
        
        public static string DiscardChangesWarning {
            get {
                return ResourceManager.GetString("DiscardChangesWarning", resourceCulture);
            }
        }
        
        public static string Dismiss {
            get {
                return ResourceManager.GetString("Dismiss", resourceCulture);
            }
        }
        
        public static string DismissalReason {
            get {
                return ResourceManager.GetString("DismissalReason", resourceCulture);
            }
        }
        
        public static string Dismissed {
            get {
                return ResourceManager.GetString("Dismissed", resourceCulture);
            }
        }
        
        public static string DismissedBy {
            get {
                return ResourceManager.GetString("DismissedBy", resourceCulture);
            }
        }
        
        public static string DismissedOn {
            get {
                return ResourceManager.GetString("DismissedOn", resourceCulture);
            }
        }
        
        public static string DismissedRisk {
            get {
                return ResourceManager.GetString("DismissedRisk", resourceCulture);
            }
        }
        
        public static string DismissedRisks {
            get {
                return ResourceManager.GetString("DismissedRisks", resourceCulture);
            }
        }
        
        public static string DismissRisk {
            get {
                return ResourceManager.GetString("DismissRisk", resourceCulture);
            }
        }
        
        public static string DismissRiskReasonHint {
            get {
                return ResourceManager.GetString("DismissRiskReasonHint", resourceCulture);
            }
        }
        
        public static string DisplayQrCodeOnKiosk {
            get {
                return ResourceManager.GetString("DisplayQrCodeOnKiosk", resourceCulture);
            }
        }
        
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        public static string DocumentName {
            get {
                return ResourceManager.GetString("DocumentName", resourceCulture);
            }
        }
        
        public static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        public static string DocumentsArchive {
            get {
                return ResourceManager.GetString("DocumentsArchive", resourceCulture);
            }
        }
        
        public static string DocumentSharingUpgradeRationale {
            get {
                return ResourceManager.GetString("DocumentSharingUpgradeRationale", resourceCulture);
            }
        }
        
        public static string DocumentsInductionsAndDetails {
            get {
                return ResourceManager.GetString("DocumentsInductionsAndDetails", resourceCulture);
            }
        }
        
        public static string DoesNotRepeat {
            get {
                return ResourceManager.GetString("DoesNotRepeat", resourceCulture);
            }
        }
        
        public static string DoesntLookLikeYouHaveAccess {
            get {
                return ResourceManager.GetString("DoesntLookLikeYouHaveAccess", resourceCulture);
            }
        }
        
        public static string DoesntMatchAnyBrirobexProperty {
            get {
                return ResourceManager.GetString("DoesntMatchAnyBrirobexProperty", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string DoNotUpdate {
            get {
                return ResourceManager.GetString("DoNotUpdate", resourceCulture);
            }
        }
        
        public static string DontForgetCheckOut {
            get {
                return ResourceManager.GetString("DontForgetCheckOut", resourceCulture);
            }
        }
        
        public static string DontHaveAnAccount {
            get {
                return ResourceManager.GetString("DontHaveAnAccount", resourceCulture);
            }
        }
        
        public static string DontHaveAnEmail {
            get {
                return ResourceManager.GetString("DontHaveAnEmail", resourceCulture);
            }
        }
        
        public static string DontWantToCreate {
            get {
                return ResourceManager.GetString("DontWantToCreate", resourceCulture);
            }
        }
        
        public static string DontWantToRememberPassword {
            get {
                return ResourceManager.GetString("DontWantToRememberPassword", resourceCulture);
            }
        }
        
        public static string DowngradePropertyWarning {
            get {
                return ResourceManager.GetString("DowngradePropertyWarning", resourceCulture);
            }
        }
        
        public static string DowngradeToFreeWarning {
            get {
                return ResourceManager.GetString("DowngradeToFreeWarning", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string DownloadCsv {
            get {
                return ResourceManager.GetString("DownloadCsv", resourceCulture);
            }
        }
        
        public static string Downloaded {
            get {
                return ResourceManager.GetString("Downloaded", resourceCulture);
            }
        }
        
        public static string DownloadList {
            get {
                return ResourceManager.GetString("DownloadList", resourceCulture);
            }
        }
        
        public static string DownloadOnePager {
            get {
                return ResourceManager.GetString("DownloadOnePager", resourceCulture);
            }
        }
        
        public static string DownloadBrirobexAppToCheckInDigitally {
            get {
                return ResourceManager.GetString("DownloadBrirobexAppToCheckInDigitally", resourceCulture);
            }
        }
        
        public static string DownloadPdf {
            get {
                return ResourceManager.GetString("DownloadPdf", resourceCulture);
            }
        }
        
        public static string DownloadQrCode {
            get {
                return ResourceManager.GetString("DownloadQrCode", resourceCulture);
            }
        }
        
        public static string DownloadQrPoster {
            get {
                return ResourceManager.GetString("DownloadQrPoster", resourceCulture);
            }
        }
        
        public static string DownloadReport {
            get {
                return ResourceManager.GetString("DownloadReport", resourceCulture);
            }
        }
        
        public static string DownloadTemplate {
            get {
                return ResourceManager.GetString("DownloadTemplate", resourceCulture);
            }
        }
        
        public static string DownloadTheFreeApp {
            get {
                return ResourceManager.GetString("DownloadTheFreeApp", resourceCulture);
            }
        }
        
        public static string DoYouWantToDiscardYourUnsavedChanges {
            get {
                return ResourceManager.GetString("DoYouWantToDiscardYourUnsavedChanges", resourceCulture);
            }
        }
        
        public static string DoYouWantToRemoveTheInductionFromThisVisitor {
            get {
                return ResourceManager.GetString("DoYouWantToRemoveTheInductionFromThisVisitor", resourceCulture);
            }
        }
        
        public static string DoYouWantToRemoveVerificationForThisDocument {
            get {
                return ResourceManager.GetString("DoYouWantToRemoveVerificationForThisDocument", resourceCulture);
            }
        }
        
        public static string DragMarkerToMove {
            get {
                return ResourceManager.GetString("DragMarkerToMove", resourceCulture);
            }
        }
        
        public static string DragToReorder {
            get {
                return ResourceManager.GetString("DragToReorder", resourceCulture);
            }
        }
        
        public static string Draw {
            get {
                return ResourceManager.GetString("Draw", resourceCulture);
            }
        }
        
        public static string DueAfter {
            get {
                return ResourceManager.GetString("DueAfter", resourceCulture);
            }
        }
        
        public static string DueAfterDate {
            get {
                return ResourceManager.GetString("DueAfterDate", resourceCulture);
            }
        }
        
        public static string DueBefore {
            get {
                return ResourceManager.GetString("DueBefore", resourceCulture);
            }
        }
        
        public static string DueBeforeDate {
            get {
                return ResourceManager.GetString("DueBeforeDate", resourceCulture);
            }
        }
        
        public static string DueDate {
            get {
                return ResourceManager.GetString("DueDate", resourceCulture);
            }
        }
        
        public static string DueInOptional {
            get {
                return ResourceManager.GetString("DueInOptional", resourceCulture);
            }
        }
        
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        public static string DurationOfMovement {
            get {
                return ResourceManager.GetString("DurationOfMovement", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditContact {
            get {
                return ResourceManager.GetString("EditContact", resourceCulture);
            }
        }
        
        public static string EditContactDescription {
            get {
                return ResourceManager.GetString("EditContactDescription", resourceCulture);
            }
        }
        
        public static string Edited {
            get {
                return ResourceManager.GetString("Edited", resourceCulture);
            }
        }
        
        public static string EditGroup {
            get {
                return ResourceManager.GetString("EditGroup", resourceCulture);
            }
        }
        
        public static string EditHistory {
            get {
                return ResourceManager.GetString("EditHistory", resourceCulture);
            }
        }
        
        public static string EditIncident {
            get {
                return ResourceManager.GetString("EditIncident", resourceCulture);
            }
        }
        
        public static string EditLocation {
            get {
                return ResourceManager.GetString("EditLocation", resourceCulture);
            }
        }
        
        public static string EditLocationOrAddMore {
            get {
                return ResourceManager.GetString("EditLocationOrAddMore", resourceCulture);
            }
        }
        
        public static string EditMember {
            get {
                return ResourceManager.GetString("EditMember", resourceCulture);
            }
        }
        
        public static string EditOrDeleteMarkerDescription {
            get {
                return ResourceManager.GetString("EditOrDeleteMarkerDescription", resourceCulture);
            }
        }
        
        public static string EditProfile {
            get {
                return ResourceManager.GetString("EditProfile", resourceCulture);
            }
        }
        
        public static string EditPropertyName {
            get {
                return ResourceManager.GetString("EditPropertyName", resourceCulture);
            }
        }
        
        public static string EditRisk {
            get {
                return ResourceManager.GetString("EditRisk", resourceCulture);
            }
        }
        
        public static string EditRiskOnProperty {
            get {
                return ResourceManager.GetString("EditRiskOnProperty", resourceCulture);
            }
        }
        
        public static string EditTaskTitle {
            get {
                return ResourceManager.GetString("EditTaskTitle", resourceCulture);
            }
        }
        
        public static string EditTheContactAssignedToTheProperty {
            get {
                return ResourceManager.GetString("EditTheContactAssignedToTheProperty", resourceCulture);
            }
        }
        
        public static string EditTheDetailsAboutTheProperty {
            get {
                return ResourceManager.GetString("EditTheDetailsAboutTheProperty", resourceCulture);
            }
        }
        
        public static string EditVisibilityHint {
            get {
                return ResourceManager.GetString("EditVisibilityHint", resourceCulture);
            }
        }
        
        public static string EitherAddABoundaryOrCancel {
            get {
                return ResourceManager.GetString("EitherAddABoundaryOrCancel", resourceCulture);
            }
        }
        
        public static string EitherSourceOrDestinationMustBeAPropertyYouManage {
            get {
                return ResourceManager.GetString("EitherSourceOrDestinationMustBeAPropertyYouManage", resourceCulture);
            }
        }
        
        public static string Eliminated {
            get {
                return ResourceManager.GetString("Eliminated", resourceCulture);
            }
        }
        
        public static string EliminatedRisks {
            get {
                return ResourceManager.GetString("EliminatedRisks", resourceCulture);
            }
        }
        
        public static string EliminatedWithNote {
            get {
                return ResourceManager.GetString("EliminatedWithNote", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }
        
        public static string EmailAlreadyInUse {
            get {
                return ResourceManager.GetString("EmailAlreadyInUse", resourceCulture);
            }
        }
        
        public static string EmailMeALink {
            get {
                return ResourceManager.GetString("EmailMeALink", resourceCulture);
            }
        }
        
        public static string Emails {
            get {
                return ResourceManager.GetString("Emails", resourceCulture);
            }
        }
        
        public static string EmailSent {
            get {
                return ResourceManager.GetString("EmailSent", resourceCulture);
            }
        }
        
        public static string EmergencyLocations {
            get {
                return ResourceManager.GetString("EmergencyLocations", resourceCulture);
            }
        }
        
        public static string EmergencyPlanCanBeAccessed {
            get {
                return ResourceManager.GetString("EmergencyPlanCanBeAccessed", resourceCulture);
            }
        }
        
        public static string EmergencyPlanFeatureDescription {
            get {
                return ResourceManager.GetString("EmergencyPlanFeatureDescription", resourceCulture);
            }
        }
        
        public static string EmergencyPlanFeatureName {
            get {
                return ResourceManager.GetString("EmergencyPlanFeatureName", resourceCulture);
            }
        }
        
        public static string EmergencyPlanFeatureTagLine {
            get {
                return ResourceManager.GetString("EmergencyPlanFeatureTagLine", resourceCulture);
            }
        }
        
        public static string EmergencyPlanUpdated {
            get {
                return ResourceManager.GetString("EmergencyPlanUpdated", resourceCulture);
            }
        }
        
        public static string EmergencyServices {
            get {
                return ResourceManager.GetString("EmergencyServices", resourceCulture);
            }
        }
        
        public static string EmploymentStatus {
            get {
                return ResourceManager.GetString("EmploymentStatus", resourceCulture);
            }
        }
        
        public static string EnableAdminRights {
            get {
                return ResourceManager.GetString("EnableAdminRights", resourceCulture);
            }
        }
        
        public static string EnableCheckInOutNotifications {
            get {
                return ResourceManager.GetString("EnableCheckInOutNotifications", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnableRecording {
            get {
                return ResourceManager.GetString("EnableRecording", resourceCulture);
            }
        }
        
        public static string EnableRecordingNow {
            get {
                return ResourceManager.GetString("EnableRecordingNow", resourceCulture);
            }
        }
        
        public static string EndDateRequired {
            get {
                return ResourceManager.GetString("EndDateRequired", resourceCulture);
            }
        }
        
        public static string EndOfDayNotificationDescription {
            get {
                return ResourceManager.GetString("EndOfDayNotificationDescription", resourceCulture);
            }
        }
        
        public static string EndOfDayNotifications {
            get {
                return ResourceManager.GetString("EndOfDayNotifications", resourceCulture);
            }
        }
        
        public static string Ends {
            get {
                return ResourceManager.GetString("Ends", resourceCulture);
            }
        }
        
        public static string Enquire {
            get {
                return ResourceManager.GetString("Enquire", resourceCulture);
            }
        }
        
        public static string EnterAddress {
            get {
                return ResourceManager.GetString("EnterAddress", resourceCulture);
            }
        }
        
        public static string EnterCompanyName {
            get {
                return ResourceManager.GetString("EnterCompanyName", resourceCulture);
            }
        }
        
        public static string EnterContactEmail {
            get {
                return ResourceManager.GetString("EnterContactEmail", resourceCulture);
            }
        }
        
        public static string EnterContactName {
            get {
                return ResourceManager.GetString("EnterContactName", resourceCulture);
            }
        }
        
        public static string EnterDestination {
            get {
                return ResourceManager.GetString("EnterDestination", resourceCulture);
            }
        }
        
        public static string EnterDismissRiskReason {
            get {
                return ResourceManager.GetString("EnterDismissRiskReason", resourceCulture);
            }
        }
        
        public static string EnterEmail {
            get {
                return ResourceManager.GetString("EnterEmail", resourceCulture);
            }
        }
        
        public static string EnterEmailAddress {
            get {
                return ResourceManager.GetString("EnterEmailAddress", resourceCulture);
            }
        }
        
        public static string EnterFirstName {
            get {
                return ResourceManager.GetString("EnterFirstName", resourceCulture);
            }
        }
        
        public static string EnterLastName {
            get {
                return ResourceManager.GetString("EnterLastName", resourceCulture);
            }
        }
        
        public static string EnterSource {
            get {
                return ResourceManager.GetString("EnterSource", resourceCulture);
            }
        }
        
        public static string Error403Code {
            get {
                return ResourceManager.GetString("Error403Code", resourceCulture);
            }
        }
        
        public static string Error403Name {
            get {
                return ResourceManager.GetString("Error403Name", resourceCulture);
            }
        }
        
        public static string Error404Code {
            get {
                return ResourceManager.GetString("Error404Code", resourceCulture);
            }
        }
        
        public static string Error404Name {
            get {
                return ResourceManager.GetString("Error404Name", resourceCulture);
            }
        }
        
        public static string Error500Code {
            get {
                return ResourceManager.GetString("Error500Code", resourceCulture);
            }
        }
        
        public static string Error500Name {
            get {
                return ResourceManager.GetString("Error500Name", resourceCulture);
            }
        }
        
        public static string ErrorCodeFailedToRemoveRole {
            get {
                return ResourceManager.GetString("ErrorCodeFailedToRemoveRole", resourceCulture);
            }
        }
        
        public static string ErrorCodeMaxNumberOfAttemptsReached {
            get {
                return ResourceManager.GetString("ErrorCodeMaxNumberOfAttemptsReached", resourceCulture);
            }
        }
        
        public static string ErrorCodeUserAlreadyExists {
            get {
                return ResourceManager.GetString("ErrorCodeUserAlreadyExists", resourceCulture);
            }
        }
        
        public static string ErrorLoggingInTryEnteringYourEmail {
            get {
                return ResourceManager.GetString("ErrorLoggingInTryEnteringYourEmail", resourceCulture);
            }
        }
        
        public static string EstimatedValue {
            get {
                return ResourceManager.GetString("EstimatedValue", resourceCulture);
            }
        }
        
        public static string ETD {
            get {
                return ResourceManager.GetString("ETD", resourceCulture);
            }
        }
        
        public static string ExceedsMaxFileSizeOfX {
            get {
                return ResourceManager.GetString("ExceedsMaxFileSizeOfX", resourceCulture);
            }
        }
        
        public static string ExclGstText {
            get {
                return ResourceManager.GetString("ExclGstText", resourceCulture);
            }
        }
        
        public static string ExpectedReturnToFullDuties {
            get {
                return ResourceManager.GetString("ExpectedReturnToFullDuties", resourceCulture);
            }
        }
        
        public static string Expire {
            get {
                return ResourceManager.GetString("Expire", resourceCulture);
            }
        }
        
        public static string Expiry {
            get {
                return ResourceManager.GetString("Expiry", resourceCulture);
            }
        }
        
        public static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        
        public static string ExpiryDateDescription {
            get {
                return ResourceManager.GetString("ExpiryDateDescription", resourceCulture);
            }
        }
        
        public static string ExpiryOptional {
            get {
                return ResourceManager.GetString("ExpiryOptional", resourceCulture);
            }
        }
        
        public static string ExpiryTime {
            get {
                return ResourceManager.GetString("ExpiryTime", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportAll {
            get {
                return ResourceManager.GetString("ExportAll", resourceCulture);
            }
        }
        
        public static string ExportLocationsOfInterest {
            get {
                return ResourceManager.GetString("ExportLocationsOfInterest", resourceCulture);
            }
        }
        
        public static string ExportType {
            get {
                return ResourceManager.GetString("ExportType", resourceCulture);
            }
        }
        
        public static string ExposureLikelihood {
            get {
                return ResourceManager.GetString("ExposureLikelihood", resourceCulture);
            }
        }
        
        public static string External {
            get {
                return ResourceManager.GetString("External", resourceCulture);
            }
        }
        
        public static string FailedToCreateContractor {
            get {
                return ResourceManager.GetString("FailedToCreateContractor", resourceCulture);
            }
        }
        
        public static string FailedToOpenCheckout {
            get {
                return ResourceManager.GetString("FailedToOpenCheckout", resourceCulture);
            }
        }
        
        public static string FailedToUnassignFromPropertyFormat {
            get {
                return ResourceManager.GetString("FailedToUnassignFromPropertyFormat", resourceCulture);
            }
        }
        
        public static string FarmersAndGrowersGet {
            get {
                return ResourceManager.GetString("FarmersAndGrowersGet", resourceCulture);
            }
        }
        
        public static string Features {
            get {
                return ResourceManager.GetString("Features", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileDescription {
            get {
                return ResourceManager.GetString("FileDescription", resourceCulture);
            }
        }
        
        public static string FileFormatHasToBe {
            get {
                return ResourceManager.GetString("FileFormatHasToBe", resourceCulture);
            }
        }
        
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        public static string Files {
            get {
                return ResourceManager.GetString("Files", resourceCulture);
            }
        }
        
        public static string FileTypeNotSupported {
            get {
                return ResourceManager.GetString("FileTypeNotSupported", resourceCulture);
            }
        }
        
        public static string FillOutDateField {
            get {
                return ResourceManager.GetString("FillOutDateField", resourceCulture);
            }
        }
        
        public static string Filters {
            get {
                return ResourceManager.GetString("Filters", resourceCulture);
            }
        }
        
        public static string FindAndAddAContractorToYourCommunity {
            get {
                return ResourceManager.GetString("FindAndAddAContractorToYourCommunity", resourceCulture);
            }
        }
        
        public static string FindCompany {
            get {
                return ResourceManager.GetString("FindCompany", resourceCulture);
            }
        }
        
        public static string FindOutMore {
            get {
                return ResourceManager.GetString("FindOutMore", resourceCulture);
            }
        }
        
        public static string FindTasksAssignedToYouOnMap {
            get {
                return ResourceManager.GetString("FindTasksAssignedToYouOnMap", resourceCulture);
            }
        }
        
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        public static string Finished {
            get {
                return ResourceManager.GetString("Finished", resourceCulture);
            }
        }
        
        public static string FinishedExclamationMark {
            get {
                return ResourceManager.GetString("FinishedExclamationMark", resourceCulture);
            }
        }
        
        public static string FirstAidContact {
            get {
                return ResourceManager.GetString("FirstAidContact", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string FirstNameCannotHaveWhitespace {
            get {
                return ResourceManager.GetString("FirstNameCannotHaveWhitespace", resourceCulture);
            }
        }
        
        public static string FollowUpActions {
            get {
                return ResourceManager.GetString("FollowUpActions", resourceCulture);
            }
        }
        
        public static string ForContractorsVisitorsWorkersOnRuralSites {
            get {
                return ResourceManager.GetString("ForContractorsVisitorsWorkersOnRuralSites", resourceCulture);
            }
        }
        
        public static string ForgotPassword {
            get {
                return ResourceManager.GetString("ForgotPassword", resourceCulture);
            }
        }
        
        public static string ForgotPasswordHeading {
            get {
                return ResourceManager.GetString("ForgotPasswordHeading", resourceCulture);
            }
        }
        
        public static string ForgotPasswordQ {
            get {
                return ResourceManager.GetString("ForgotPasswordQ", resourceCulture);
            }
        }
        
        public static string FormInvalid {
            get {
                return ResourceManager.GetString("FormInvalid", resourceCulture);
            }
        }
        
        public static string ForMoreDetails {
            get {
                return ResourceManager.GetString("ForMoreDetails", resourceCulture);
            }
        }
        
        public static string ForPropertyManagersAndServiceProviders {
            get {
                return ResourceManager.GetString("ForPropertyManagersAndServiceProviders", resourceCulture);
            }
        }
        
        public static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        public static string ForwardStepByXMovementsFormatPlural {
            get {
                return ResourceManager.GetString("ForwardStepByXMovementsFormatPlural", resourceCulture);
            }
        }
        
        public static string ForwardStepByXMovementsFormatSingular {
            get {
                return ResourceManager.GetString("ForwardStepByXMovementsFormatSingular", resourceCulture);
            }
        }
        
        public static string Free {
            get {
                return ResourceManager.GetString("Free", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string FromDateSelected {
            get {
                return ResourceManager.GetString("FromDateSelected", resourceCulture);
            }
        }
        
        public static string FromLastYear {
            get {
                return ResourceManager.GetString("FromLastYear", resourceCulture);
            }
        }
        
        public static string FromProperty {
            get {
                return ResourceManager.GetString("FromProperty", resourceCulture);
            }
        }
        
        public static string FromPropertyOfInterest {
            get {
                return ResourceManager.GetString("FromPropertyOfInterest", resourceCulture);
            }
        }
        
        public static string FromXToY {
            get {
                return ResourceManager.GetString("FromXToY", resourceCulture);
            }
        }
        
        public static string FullNameValidationWarning {
            get {
                return ResourceManager.GetString("FullNameValidationWarning", resourceCulture);
            }
        }
        
        public static string FullTermsAndConditionsText {
            get {
                return ResourceManager.GetString("FullTermsAndConditionsText", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GenericSetPasswordError {
            get {
                return ResourceManager.GetString("GenericSetPasswordError", resourceCulture);
            }
        }
        
        public static string GetFullAccess {
            get {
                return ResourceManager.GetString("GetFullAccess", resourceCulture);
            }
        }
        
        public static string GetFullAccessToTryFeaturesDescription {
            get {
                return ResourceManager.GetString("GetFullAccessToTryFeaturesDescription", resourceCulture);
            }
        }
        
        public static string GetInTouch {
            get {
                return ResourceManager.GetString("GetInTouch", resourceCulture);
            }
        }
        
        public static string GetMagicLinkDescription {
            get {
                return ResourceManager.GetString("GetMagicLinkDescription", resourceCulture);
            }
        }
        
        public static string GetStarted {
            get {
                return ResourceManager.GetString("GetStarted", resourceCulture);
            }
        }
        
        public static string GetStartedForFree {
            get {
                return ResourceManager.GetString("GetStartedForFree", resourceCulture);
            }
        }
        
        public static string GetTaskAssignmentEmails {
            get {
                return ResourceManager.GetString("GetTaskAssignmentEmails", resourceCulture);
            }
        }
        
        public static string GetWeeklyPropertyVisitorReports {
            get {
                return ResourceManager.GetString("GetWeeklyPropertyVisitorReports", resourceCulture);
            }
        }
        
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        public static string GoogleAccountAlreadyInUse {
            get {
                return ResourceManager.GetString("GoogleAccountAlreadyInUse", resourceCulture);
            }
        }
        
        public static string GotIt {
            get {
                return ResourceManager.GetString("GotIt", resourceCulture);
            }
        }
        
        public static string GotItButtonText {
            get {
                return ResourceManager.GetString("GotItButtonText", resourceCulture);
            }
        }
        
        public static string GoToBiosecurity {
            get {
                return ResourceManager.GetString("GoToBiosecurity", resourceCulture);
            }
        }
        
        public static string GoToDashboard {
            get {
                return ResourceManager.GetString("GoToDashboard", resourceCulture);
            }
        }
        
        public static string GoToBrirobex {
            get {
                return ResourceManager.GetString("GoToBrirobex", resourceCulture);
            }
        }
        
        public static string GoToSource {
            get {
                return ResourceManager.GetString("GoToSource", resourceCulture);
            }
        }
        
        public static string GoToTeams {
            get {
                return ResourceManager.GetString("GoToTeams", resourceCulture);
            }
        }
        
        public static string Greeat {
            get {
                return ResourceManager.GetString("Greeat", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string GroupName {
            get {
                return ResourceManager.GetString("GroupName", resourceCulture);
            }
        }
        
        public static string HangfireDashboard {
            get {
                return ResourceManager.GetString("HangfireDashboard", resourceCulture);
            }
        }
        
        public static string HavingTroubleSavingTryRemovingFilesFormat {
            get {
                return ResourceManager.GetString("HavingTroubleSavingTryRemovingFilesFormat", resourceCulture);
            }
        }
        
        public static string HelicopterLandingCoordinates {
            get {
                return ResourceManager.GetString("HelicopterLandingCoordinates", resourceCulture);
            }
        }
        
        public static string Hello {
            get {
                return ResourceManager.GetString("Hello", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HelpfulLinks {
            get {
                return ResourceManager.GetString("HelpfulLinks", resourceCulture);
            }
        }
        
        public static string HelpfulLinksInfo {
            get {
                return ResourceManager.GetString("HelpfulLinksInfo", resourceCulture);
            }
        }
        
        public static string HelpUsCustomiseYourBrirobexExperience {
            get {
                return ResourceManager.GetString("HelpUsCustomiseYourBrirobexExperience", resourceCulture);
            }
        }
        
        public static string Here {
            get {
                return ResourceManager.GetString("Here", resourceCulture);
            }
        }
        
        public static string HereToMeet {
            get {
                return ResourceManager.GetString("HereToMeet", resourceCulture);
            }
        }
        
        public static string HiddenRisk {
            get {
                return ResourceManager.GetString("HiddenRisk", resourceCulture);
            }
        }
        
        public static string HiddenRisksMultipleFormat {
            get {
                return ResourceManager.GetString("HiddenRisksMultipleFormat", resourceCulture);
            }
        }
        
        public static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }
        
        public static string HighRiskBiosecurityMovementRecords {
            get {
                return ResourceManager.GetString("HighRiskBiosecurityMovementRecords", resourceCulture);
            }
        }
        
        public static string HighRiskJobTooltip {
            get {
                return ResourceManager.GetString("HighRiskJobTooltip", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string HostNotifications {
            get {
                return ResourceManager.GetString("HostNotifications", resourceCulture);
            }
        }
        
        public static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        public static string HourAgo {
            get {
                return ResourceManager.GetString("HourAgo", resourceCulture);
            }
        }
        
        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        public static string HoursAgo {
            get {
                return ResourceManager.GetString("HoursAgo", resourceCulture);
            }
        }
    }
}
