namespace Brirobex.WebBlazor.Components.Resources {
    using System;
    
    
    public partial class Resource {
        
        public static string SupportingFilesOptional {
            get {
                return ResourceManager.GetString("SupportingFilesOptional", resourceCulture);
            }
        }
        
        public static string SupportingImages {
            get {
                return ResourceManager.GetString("SupportingImages", resourceCulture);
            }
        }
        
        public static string SupportingImagesIncidentNote {
            get {
                return ResourceManager.GetString("SupportingImagesIncidentNote", resourceCulture);
            }
        }
        
        public static string SupportingImagesOptional {
            get {
                return ResourceManager.GetString("SupportingImagesOptional", resourceCulture);
            }
        }
        
        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        public static string TalkToATeamMember {
            get {
                return ResourceManager.GetString("TalkToATeamMember", resourceCulture);
            }
        }
        
        public static string TalkToATeamMemberDescription {
            get {
                return ResourceManager.GetString("TalkToATeamMemberDescription", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string TaskActionTypeHelpText {
            get {
                return ResourceManager.GetString("TaskActionTypeHelpText", resourceCulture);
            }
        }
        
        public static string TaskAssignmentUnsubscribedSuccessfullySubtitle {
            get {
                return ResourceManager.GetString("TaskAssignmentUnsubscribedSuccessfullySubtitle", resourceCulture);
            }
        }
        
        public static string TaskAssignmentUnsubscribeSubtitle {
            get {
                return ResourceManager.GetString("TaskAssignmentUnsubscribeSubtitle", resourceCulture);
            }
        }
        
        public static string TaskCreatedByCreatedOnMarkup {
            get {
                return ResourceManager.GetString("TaskCreatedByCreatedOnMarkup", resourceCulture);
            }
        }
        
        public static string TaskCreatedByCreatedOnOwnedByMarkup {
            get {
                return ResourceManager.GetString("TaskCreatedByCreatedOnOwnedByMarkup", resourceCulture);
            }
        }
        
        public static string TaskDescription {
            get {
                return ResourceManager.GetString("TaskDescription", resourceCulture);
            }
        }
        
        public static string TaskDescriptionPlaceholder {
            get {
                return ResourceManager.GetString("TaskDescriptionPlaceholder", resourceCulture);
            }
        }
        
        public static string TaskDialogDescription {
            get {
                return ResourceManager.GetString("TaskDialogDescription", resourceCulture);
            }
        }
        
        public static string TaskDialogTitle {
            get {
                return ResourceManager.GetString("TaskDialogTitle", resourceCulture);
            }
        }
        
        public static string TaskEditFormSubtitle {
            get {
                return ResourceManager.GetString("TaskEditFormSubtitle", resourceCulture);
            }
        }
        
        public static string TaskHeader {
            get {
                return ResourceManager.GetString("TaskHeader", resourceCulture);
            }
        }
        
        public static string TaskIsLoading {
            get {
                return ResourceManager.GetString("TaskIsLoading", resourceCulture);
            }
        }
        
        public static string TaskMaximumAssignees {
            get {
                return ResourceManager.GetString("TaskMaximumAssignees", resourceCulture);
            }
        }
        
        public static string TaskPhotos {
            get {
                return ResourceManager.GetString("TaskPhotos", resourceCulture);
            }
        }
        
        public static string Tasks {
            get {
                return ResourceManager.GetString("Tasks", resourceCulture);
            }
        }
        
        public static string TasksHeader {
            get {
                return ResourceManager.GetString("TasksHeader", resourceCulture);
            }
        }
        
        public static string TaskStatusArchived {
            get {
                return ResourceManager.GetString("TaskStatusArchived", resourceCulture);
            }
        }
        
        public static string TaskStatusCompleted {
            get {
                return ResourceManager.GetString("TaskStatusCompleted", resourceCulture);
            }
        }
        
        public static string TaskStatusSaved {
            get {
                return ResourceManager.GetString("TaskStatusSaved", resourceCulture);
            }
        }
        
        public static string TaskStatusSubheader {
            get {
                return ResourceManager.GetString("TaskStatusSubheader", resourceCulture);
            }
        }
        
        public static string TaskStatusToDo {
            get {
                return ResourceManager.GetString("TaskStatusToDo", resourceCulture);
            }
        }
        
        public static string TaskStatusUndefined {
            get {
                return ResourceManager.GetString("TaskStatusUndefined", resourceCulture);
            }
        }
        
        public static string TaskTemplate {
            get {
                return ResourceManager.GetString("TaskTemplate", resourceCulture);
            }
        }
        
        public static string TaskTemplateDescriptionHelp {
            get {
                return ResourceManager.GetString("TaskTemplateDescriptionHelp", resourceCulture);
            }
        }
        
        public static string TaskTitle {
            get {
                return ResourceManager.GetString("TaskTitle", resourceCulture);
            }
        }
        
        public static string TaskTitlePlaceholder {
            get {
                return ResourceManager.GetString("TaskTitlePlaceholder", resourceCulture);
            }
        }
        
        public static string TaskVisibilityCompanyNotOwnedHint {
            get {
                return ResourceManager.GetString("TaskVisibilityCompanyNotOwnedHint", resourceCulture);
            }
        }
        
        public static string TaskVisibilityCompanyOwnedHint {
            get {
                return ResourceManager.GetString("TaskVisibilityCompanyOwnedHint", resourceCulture);
            }
        }
        
        public static string TaskVisibilityPrivateHint {
            get {
                return ResourceManager.GetString("TaskVisibilityPrivateHint", resourceCulture);
            }
        }
        
        public static string TaskVisibilityPublicHint {
            get {
                return ResourceManager.GetString("TaskVisibilityPublicHint", resourceCulture);
            }
        }
        
        public static string TeamAlreadyAddedToPropertyError {
            get {
                return ResourceManager.GetString("TeamAlreadyAddedToPropertyError", resourceCulture);
            }
        }
        
        public static string TeamContactDetails {
            get {
                return ResourceManager.GetString("TeamContactDetails", resourceCulture);
            }
        }
        
        public static string TeamHeader {
            get {
                return ResourceManager.GetString("TeamHeader", resourceCulture);
            }
        }
        
        public static string TeamInformation {
            get {
                return ResourceManager.GetString("TeamInformation", resourceCulture);
            }
        }
        
        public static string TeamLeader {
            get {
                return ResourceManager.GetString("TeamLeader", resourceCulture);
            }
        }
        
        public static string TeamLeaders {
            get {
                return ResourceManager.GetString("TeamLeaders", resourceCulture);
            }
        }
        
        public static string TeamLeadersAndPropertyAdmins {
            get {
                return ResourceManager.GetString("TeamLeadersAndPropertyAdmins", resourceCulture);
            }
        }
        
        public static string TeamLocatorWidgetSubtitle {
            get {
                return ResourceManager.GetString("TeamLocatorWidgetSubtitle", resourceCulture);
            }
        }
        
        public static string TeamMember {
            get {
                return ResourceManager.GetString("TeamMember", resourceCulture);
            }
        }
        
        public static string TeamMemberAdded {
            get {
                return ResourceManager.GetString("TeamMemberAdded", resourceCulture);
            }
        }
        
        public static string TeamMemberAddedPlural {
            get {
                return ResourceManager.GetString("TeamMemberAddedPlural", resourceCulture);
            }
        }
        
        public static string TeamMembersAndAdmins {
            get {
                return ResourceManager.GetString("TeamMembersAndAdmins", resourceCulture);
            }
        }
        
        public static string TeamName {
            get {
                return ResourceManager.GetString("TeamName", resourceCulture);
            }
        }
        
        public static string TeamPlan {
            get {
                return ResourceManager.GetString("TeamPlan", resourceCulture);
            }
        }
        
        public static string TeamRiskReporting {
            get {
                return ResourceManager.GetString("TeamRiskReporting", resourceCulture);
            }
        }
        
        public static string TeamRisks {
            get {
                return ResourceManager.GetString("TeamRisks", resourceCulture);
            }
        }
        
        public static string TellUsAboutYourself {
            get {
                return ResourceManager.GetString("TellUsAboutYourself", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static string TemplateName {
            get {
                return ResourceManager.GetString("TemplateName", resourceCulture);
            }
        }
        
        public static string TemporaryRiskExpiryDate {
            get {
                return ResourceManager.GetString("TemporaryRiskExpiryDate", resourceCulture);
            }
        }
        
        public static string TermsAndConditions {
            get {
                return ResourceManager.GetString("TermsAndConditions", resourceCulture);
            }
        }
        
        public static string ThanksForJoiningMovement {
            get {
                return ResourceManager.GetString("ThanksForJoiningMovement", resourceCulture);
            }
        }
        
        public static string ThanksForJoiningMovementMessage {
            get {
                return ResourceManager.GetString("ThanksForJoiningMovementMessage", resourceCulture);
            }
        }
        
        public static string TheDetailsOfYourNominatedContactPerson {
            get {
                return ResourceManager.GetString("TheDetailsOfYourNominatedContactPerson", resourceCulture);
            }
        }
        
        public static string TheDigitalToolkitForFarmsGrowsersAndContractors {
            get {
                return ResourceManager.GetString("TheDigitalToolkitForFarmsGrowsersAndContractors", resourceCulture);
            }
        }
        
        public static string TheDueDateWillBe {
            get {
                return ResourceManager.GetString("TheDueDateWillBe", resourceCulture);
            }
        }
        
        public static string TheOwnerAndContactNotified {
            get {
                return ResourceManager.GetString("TheOwnerAndContactNotified", resourceCulture);
            }
        }
        
        public static string ThePropertyGetsAlertedWhenYouArrive {
            get {
                return ResourceManager.GetString("ThePropertyGetsAlertedWhenYouArrive", resourceCulture);
            }
        }
        
        public static string ThereAreNoDismissedRisks {
            get {
                return ResourceManager.GetString("ThereAreNoDismissedRisks", resourceCulture);
            }
        }
        
        public static string ThereAreNoEliminatedRisks {
            get {
                return ResourceManager.GetString("ThereAreNoEliminatedRisks", resourceCulture);
            }
        }
        
        public static string ThereAreNoIncidentsRecordedForThisCompany {
            get {
                return ResourceManager.GetString("ThereAreNoIncidentsRecordedForThisCompany", resourceCulture);
            }
        }
        
        public static string ThereAreNoIncidentsRecordedForThisProperty {
            get {
                return ResourceManager.GetString("ThereAreNoIncidentsRecordedForThisProperty", resourceCulture);
            }
        }
        
        public static string TheRecordedMovementsFromFarmersAndGrowersSentence {
            get {
                return ResourceManager.GetString("TheRecordedMovementsFromFarmersAndGrowersSentence", resourceCulture);
            }
        }
        
        public static string ThisActionCannotBeUndone {
            get {
                return ResourceManager.GetString("ThisActionCannotBeUndone", resourceCulture);
            }
        }
        
        public static string ThisCanNotBeUndone {
            get {
                return ResourceManager.GetString("ThisCanNotBeUndone", resourceCulture);
            }
        }
        
        public static string ThisCompanyIsNotYourCurrentlySelectedCompany {
            get {
                return ResourceManager.GetString("ThisCompanyIsNotYourCurrentlySelectedCompany", resourceCulture);
            }
        }
        
        public static string ThisIncludesColon {
            get {
                return ResourceManager.GetString("ThisIncludesColon", resourceCulture);
            }
        }
        
        public static string ThisInformationIsNotVisibleToVisitors {
            get {
                return ResourceManager.GetString("ThisInformationIsNotVisibleToVisitors", resourceCulture);
            }
        }
        
        public static string ThisIsCalculatedBasedOnInformationAbove {
            get {
                return ResourceManager.GetString("ThisIsCalculatedBasedOnInformationAbove", resourceCulture);
            }
        }
        
        public static string ThisProperty {
            get {
                return ResourceManager.GetString("ThisProperty", resourceCulture);
            }
        }
        
        public static string ThisPropertyCurrentlyHas {
            get {
                return ResourceManager.GetString("ThisPropertyCurrentlyHas", resourceCulture);
            }
        }
        
        public static string ThisRiskIs {
            get {
                return ResourceManager.GetString("ThisRiskIs", resourceCulture);
            }
        }
        
        public static string ThisWillAllowThemToControlCompany {
            get {
                return ResourceManager.GetString("ThisWillAllowThemToControlCompany", resourceCulture);
            }
        }
        
        public static string ThisWillBeDisplayedOnYourProfile {
            get {
                return ResourceManager.GetString("ThisWillBeDisplayedOnYourProfile", resourceCulture);
            }
        }
        
        public static string ThisWillBeDisplayedToIdentifySentence {
            get {
                return ResourceManager.GetString("ThisWillBeDisplayedToIdentifySentence", resourceCulture);
            }
        }
        
        public static string ThisWillGiveThemAccessToView {
            get {
                return ResourceManager.GetString("ThisWillGiveThemAccessToView", resourceCulture);
            }
        }
        
        public static string ThisWillMoveIncidentTo {
            get {
                return ResourceManager.GetString("ThisWillMoveIncidentTo", resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        public static string TimeCannotBeInFuture {
            get {
                return ResourceManager.GetString("TimeCannotBeInFuture", resourceCulture);
            }
        }
        
        public static string TimeCannotBeInThePast {
            get {
                return ResourceManager.GetString("TimeCannotBeInThePast", resourceCulture);
            }
        }
        
        public static string TimeOverdue {
            get {
                return ResourceManager.GetString("TimeOverdue", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string ToChangeTheAmountOfLicences {
            get {
                return ResourceManager.GetString("ToChangeTheAmountOfLicences", resourceCulture);
            }
        }
        
        public static string TooManyFilesMaxX {
            get {
                return ResourceManager.GetString("TooManyFilesMaxX", resourceCulture);
            }
        }
        
        public static string TooManyImagesErrorMessage {
            get {
                return ResourceManager.GetString("TooManyImagesErrorMessage", resourceCulture);
            }
        }
        
        public static string TooManyPropertiesSelectedGetMoreLicences {
            get {
                return ResourceManager.GetString("TooManyPropertiesSelectedGetMoreLicences", resourceCulture);
            }
        }
        
        public static string ToPaymentPortal {
            get {
                return ResourceManager.GetString("ToPaymentPortal", resourceCulture);
            }
        }
        
        public static string ToProperty {
            get {
                return ResourceManager.GetString("ToProperty", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TotalIncidents {
            get {
                return ResourceManager.GetString("TotalIncidents", resourceCulture);
            }
        }
        
        public static string TotalMembers {
            get {
                return ResourceManager.GetString("TotalMembers", resourceCulture);
            }
        }
        
        public static string TotalMovements {
            get {
                return ResourceManager.GetString("TotalMovements", resourceCulture);
            }
        }
        
        public static string TotalMovementsRecordedInTheLastTwelveMonths {
            get {
                return ResourceManager.GetString("TotalMovementsRecordedInTheLastTwelveMonths", resourceCulture);
            }
        }
        
        public static string TotalMovementsTooltip {
            get {
                return ResourceManager.GetString("TotalMovementsTooltip", resourceCulture);
            }
        }
        
        public static string TotalMovementsTooltipBothTypes {
            get {
                return ResourceManager.GetString("TotalMovementsTooltipBothTypes", resourceCulture);
            }
        }
        
        public static string TotalProperties {
            get {
                return ResourceManager.GetString("TotalProperties", resourceCulture);
            }
        }
        
        public static string TotalPropertiesTooltip {
            get {
                return ResourceManager.GetString("TotalPropertiesTooltip", resourceCulture);
            }
        }
        
        public static string ToTurnOnRecordingYouNeedToApproveAtLeastOneProperty {
            get {
                return ResourceManager.GetString("ToTurnOnRecordingYouNeedToApproveAtLeastOneProperty", resourceCulture);
            }
        }
        
        public static string ToUpdateShareANewVersion {
            get {
                return ResourceManager.GetString("ToUpdateShareANewVersion", resourceCulture);
            }
        }
        
        public static string TraceBack {
            get {
                return ResourceManager.GetString("TraceBack", resourceCulture);
            }
        }
        
        public static string TraceForward {
            get {
                return ResourceManager.GetString("TraceForward", resourceCulture);
            }
        }
        
        public static string TrialDaysLeft {
            get {
                return ResourceManager.GetString("TrialDaysLeft", resourceCulture);
            }
        }
        
        public static string TrialEnded {
            get {
                return ResourceManager.GetString("TrialEnded", resourceCulture);
            }
        }
        
        public static string TrialGetStarted {
            get {
                return ResourceManager.GetString("TrialGetStarted", resourceCulture);
            }
        }
        
        public static string TrialStartNew {
            get {
                return ResourceManager.GetString("TrialStartNew", resourceCulture);
            }
        }
        
        public static string TrialTryBrirobex {
            get {
                return ResourceManager.GetString("TrialTryBrirobex", resourceCulture);
            }
        }
        
        public static string TrialViewPlans {
            get {
                return ResourceManager.GetString("TrialViewPlans", resourceCulture);
            }
        }
        
        public static string TryAdjustingYourSearch {
            get {
                return ResourceManager.GetString("TryAdjustingYourSearch", resourceCulture);
            }
        }
        
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        public static string TryAgainOrAdd {
            get {
                return ResourceManager.GetString("TryAgainOrAdd", resourceCulture);
            }
        }
        
        public static string TryAllFeaturesFor14Days {
            get {
                return ResourceManager.GetString("TryAllFeaturesFor14Days", resourceCulture);
            }
        }
        
        public static string TryItOutYourself {
            get {
                return ResourceManager.GetString("TryItOutYourself", resourceCulture);
            }
        }
        
        public static string TrySendingTheLinkAgainOrUsePassword {
            get {
                return ResourceManager.GetString("TrySendingTheLinkAgainOrUsePassword", resourceCulture);
            }
        }
        
        public static string TurningOnRecordingMoreInfo {
            get {
                return ResourceManager.GetString("TurningOnRecordingMoreInfo", resourceCulture);
            }
        }
        
        public static string TurnOffRecording {
            get {
                return ResourceManager.GetString("TurnOffRecording", resourceCulture);
            }
        }
        
        public static string TurnOnEndOfDayNotifications {
            get {
                return ResourceManager.GetString("TurnOnEndOfDayNotifications", resourceCulture);
            }
        }
        
        public static string TurnOnRecording {
            get {
                return ResourceManager.GetString("TurnOnRecording", resourceCulture);
            }
        }
        
        public static string TurnOnRecordingForX {
            get {
                return ResourceManager.GetString("TurnOnRecordingForX", resourceCulture);
            }
        }
        
        public static string TurnOnRecordingTips1 {
            get {
                return ResourceManager.GetString("TurnOnRecordingTips1", resourceCulture);
            }
        }
        
        public static string TurnOnRecordingTips2 {
            get {
                return ResourceManager.GetString("TurnOnRecordingTips2", resourceCulture);
            }
        }
        
        public static string TurnOnRecordingToHelpKeepYourIndustryProtected {
            get {
                return ResourceManager.GetString("TurnOnRecordingToHelpKeepYourIndustryProtected", resourceCulture);
            }
        }
        
        public static string TurnOnWhatInformationTaskNeeds {
            get {
                return ResourceManager.GetString("TurnOnWhatInformationTaskNeeds", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string TypeOfContact {
            get {
                return ResourceManager.GetString("TypeOfContact", resourceCulture);
            }
        }
        
        public static string TypeOfIncident {
            get {
                return ResourceManager.GetString("TypeOfIncident", resourceCulture);
            }
        }
        
        public static string TypeOfInjury {
            get {
                return ResourceManager.GetString("TypeOfInjury", resourceCulture);
            }
        }
        
        public static string Types {
            get {
                return ResourceManager.GetString("Types", resourceCulture);
            }
        }
        
        public static string UnableToSetContact {
            get {
                return ResourceManager.GetString("UnableToSetContact", resourceCulture);
            }
        }
        
        public static string Unarchive {
            get {
                return ResourceManager.GetString("Unarchive", resourceCulture);
            }
        }
        
        public static string Unarchived {
            get {
                return ResourceManager.GetString("Unarchived", resourceCulture);
            }
        }
        
        public static string UnarchivedToX {
            get {
                return ResourceManager.GetString("UnarchivedToX", resourceCulture);
            }
        }
        
        public static string Unassigned {
            get {
                return ResourceManager.GetString("Unassigned", resourceCulture);
            }
        }
        
        public static string UnassignedFromPropertyFormat {
            get {
                return ResourceManager.GetString("UnassignedFromPropertyFormat", resourceCulture);
            }
        }
        
        public static string UnassignedFromX {
            get {
                return ResourceManager.GetString("UnassignedFromX", resourceCulture);
            }
        }
        
        public static string UnassignTeamLeader {
            get {
                return ResourceManager.GetString("UnassignTeamLeader", resourceCulture);
            }
        }
        
        public static string Unclaimed {
            get {
                return ResourceManager.GetString("Unclaimed", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UndoChanges {
            get {
                return ResourceManager.GetString("UndoChanges", resourceCulture);
            }
        }
        
        public static string UndoDismiss {
            get {
                return ResourceManager.GetString("UndoDismiss", resourceCulture);
            }
        }
        
        public static string UndoDismissDialogSubHeading {
            get {
                return ResourceManager.GetString("UndoDismissDialogSubHeading", resourceCulture);
            }
        }
        
        public static string UniqueConnections {
            get {
                return ResourceManager.GetString("UniqueConnections", resourceCulture);
            }
        }
        
        public static string UniqueConnectionsTooltip {
            get {
                return ResourceManager.GetString("UniqueConnectionsTooltip", resourceCulture);
            }
        }
        
        public static string UniqueIdentifier {
            get {
                return ResourceManager.GetString("UniqueIdentifier", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownErrorOccurred {
            get {
                return ResourceManager.GetString("UnknownErrorOccurred", resourceCulture);
            }
        }
        
        public static string UnlinkActionConfirmationDialogHeading {
            get {
                return ResourceManager.GetString("UnlinkActionConfirmationDialogHeading", resourceCulture);
            }
        }
        
        public static string UnlinkActionConfirmationDialogSubHeading {
            get {
                return ResourceManager.GetString("UnlinkActionConfirmationDialogSubHeading", resourceCulture);
            }
        }
        
        public static string UnlinkTaskConfirmationDialogHeading {
            get {
                return ResourceManager.GetString("UnlinkTaskConfirmationDialogHeading", resourceCulture);
            }
        }
        
        public static string UnlinkTaskConfirmationDialogSubHeading {
            get {
                return ResourceManager.GetString("UnlinkTaskConfirmationDialogSubHeading", resourceCulture);
            }
        }
        
        public static string UnmanagedRisks {
            get {
                return ResourceManager.GetString("UnmanagedRisks", resourceCulture);
            }
        }
        
        public static string Unmitigated {
            get {
                return ResourceManager.GetString("Unmitigated", resourceCulture);
            }
        }
        
        public static string Unreviewed {
            get {
                return ResourceManager.GetString("Unreviewed", resourceCulture);
            }
        }
        
        public static string UnreviewedRisks {
            get {
                return ResourceManager.GetString("UnreviewedRisks", resourceCulture);
            }
        }
        
        public static string UnsavedChanges {
            get {
                return ResourceManager.GetString("UnsavedChanges", resourceCulture);
            }
        }
        
        public static string UnsavedChangesWarning {
            get {
                return ResourceManager.GetString("UnsavedChangesWarning", resourceCulture);
            }
        }
        
        public static string UnsharedProperty {
            get {
                return ResourceManager.GetString("UnsharedProperty", resourceCulture);
            }
        }
        
        public static string Unsubscribe {
            get {
                return ResourceManager.GetString("Unsubscribe", resourceCulture);
            }
        }
        
        public static string UnwantedAnswersNotificationHintText {
            get {
                return ResourceManager.GetString("UnwantedAnswersNotificationHintText", resourceCulture);
            }
        }
        
        public static string UpcomingTasks {
            get {
                return ResourceManager.GetString("UpcomingTasks", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateStatus {
            get {
                return ResourceManager.GetString("UpdateStatus", resourceCulture);
            }
        }
        
        public static string UpdateSubscriptions {
            get {
                return ResourceManager.GetString("UpdateSubscriptions", resourceCulture);
            }
        }
        
        public static string UpdateTaskStatusInAppMessage {
            get {
                return ResourceManager.GetString("UpdateTaskStatusInAppMessage", resourceCulture);
            }
        }
        
        public static string UpdateToReviewedSubheadingPt1 {
            get {
                return ResourceManager.GetString("UpdateToReviewedSubheadingPt1", resourceCulture);
            }
        }
        
        public static string UpdateToReviewingSubheadingPt1 {
            get {
                return ResourceManager.GetString("UpdateToReviewingSubheadingPt1", resourceCulture);
            }
        }
        
        public static string UpdateToXSubheadingPt2 {
            get {
                return ResourceManager.GetString("UpdateToXSubheadingPt2", resourceCulture);
            }
        }
        
        public static string UpdateToXSubheadingPt3 {
            get {
                return ResourceManager.GetString("UpdateToXSubheadingPt3", resourceCulture);
            }
        }
        
        public static string Upgrade {
            get {
                return ResourceManager.GetString("Upgrade", resourceCulture);
            }
        }
        
        public static string UpgradeNeeded {
            get {
                return ResourceManager.GetString("UpgradeNeeded", resourceCulture);
            }
        }
        
        public static string UpgradeTeamPlanVia {
            get {
                return ResourceManager.GetString("UpgradeTeamPlanVia", resourceCulture);
            }
        }
        
        public static string UpgradeThisKiosk {
            get {
                return ResourceManager.GetString("UpgradeThisKiosk", resourceCulture);
            }
        }
        
        public static string UpgradeToTeamsEssentialsToUnlockCompanyIncidents {
            get {
                return ResourceManager.GetString("UpgradeToTeamsEssentialsToUnlockCompanyIncidents", resourceCulture);
            }
        }
        
        public static string UpgradeToTeamsEssentialsToUnlockCompanyJobs {
            get {
                return ResourceManager.GetString("UpgradeToTeamsEssentialsToUnlockCompanyJobs", resourceCulture);
            }
        }
        
        public static string UpgradeToTeamsEssentialsToUnlockTeamLocator {
            get {
                return ResourceManager.GetString("UpgradeToTeamsEssentialsToUnlockTeamLocator", resourceCulture);
            }
        }
        
        public static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }
        
        public static string UploadAndAttachFiles {
            get {
                return ResourceManager.GetString("UploadAndAttachFiles", resourceCulture);
            }
        }
        
        public static string UploadCsv {
            get {
                return ResourceManager.GetString("UploadCsv", resourceCulture);
            }
        }
        
        public static string UploadCsvHint {
            get {
                return ResourceManager.GetString("UploadCsvHint", resourceCulture);
            }
        }
        
        public static string UploadDifferentFile {
            get {
                return ResourceManager.GetString("UploadDifferentFile", resourceCulture);
            }
        }
        
        public static string UploadDifferentImage {
            get {
                return ResourceManager.GetString("UploadDifferentImage", resourceCulture);
            }
        }
        
        public static string UploadDocument {
            get {
                return ResourceManager.GetString("UploadDocument", resourceCulture);
            }
        }
        
        public static string UploadDocuments {
            get {
                return ResourceManager.GetString("UploadDocuments", resourceCulture);
            }
        }
        
        public static string UploadDocumentsDialogDescription {
            get {
                return ResourceManager.GetString("UploadDocumentsDialogDescription", resourceCulture);
            }
        }
        
        public static string Uploaded {
            get {
                return ResourceManager.GetString("Uploaded", resourceCulture);
            }
        }
        
        public static string UploadFile {
            get {
                return ResourceManager.GetString("UploadFile", resourceCulture);
            }
        }
        
        public static string UploadImageHelperText {
            get {
                return ResourceManager.GetString("UploadImageHelperText", resourceCulture);
            }
        }
        
        public static string UseKioskOnDevice {
            get {
                return ResourceManager.GetString("UseKioskOnDevice", resourceCulture);
            }
        }
        
        public static string UseLinzTitle {
            get {
                return ResourceManager.GetString("UseLinzTitle", resourceCulture);
            }
        }
        
        public static string UsePassword {
            get {
                return ResourceManager.GetString("UsePassword", resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string UserAtCompany {
            get {
                return ResourceManager.GetString("UserAtCompany", resourceCulture);
            }
        }
        
        public static string UserCsvUploadErrorPromptPlural {
            get {
                return ResourceManager.GetString("UserCsvUploadErrorPromptPlural", resourceCulture);
            }
        }
        
        public static string UserCsvUploadErrorPromptSingluar {
            get {
                return ResourceManager.GetString("UserCsvUploadErrorPromptSingluar", resourceCulture);
            }
        }
        
        public static string UserInviteSuccessHeading {
            get {
                return ResourceManager.GetString("UserInviteSuccessHeading", resourceCulture);
            }
        }
        
        public static string UserInviteSuccessSubHeading {
            get {
                return ResourceManager.GetString("UserInviteSuccessSubHeading", resourceCulture);
            }
        }
        
        public static string UserNoDevices {
            get {
                return ResourceManager.GetString("UserNoDevices", resourceCulture);
            }
        }
        
        public static string UserNotFoundFromSearchPart1 {
            get {
                return ResourceManager.GetString("UserNotFoundFromSearchPart1", resourceCulture);
            }
        }
        
        public static string UserNotFoundFromSearchPart2 {
            get {
                return ResourceManager.GetString("UserNotFoundFromSearchPart2", resourceCulture);
            }
        }
        
        public static string ValidationFirstNameLengthExceeded {
            get {
                return ResourceManager.GetString("ValidationFirstNameLengthExceeded", resourceCulture);
            }
        }
        
        public static string ValidationLastNameLengthExceeded {
            get {
                return ResourceManager.GetString("ValidationLastNameLengthExceeded", resourceCulture);
            }
        }
        
        public static string ValidationMaxCharLengthExceeded {
            get {
                return ResourceManager.GetString("ValidationMaxCharLengthExceeded", resourceCulture);
            }
        }
        
        public static string ValidationMinMaxCharLength {
            get {
                return ResourceManager.GetString("ValidationMinMaxCharLength", resourceCulture);
            }
        }
        
        public static string ValidationNotAcceptChar {
            get {
                return ResourceManager.GetString("ValidationNotAcceptChar", resourceCulture);
            }
        }
        
        public static string Verified {
            get {
                return ResourceManager.GetString("Verified", resourceCulture);
            }
        }
        
        public static string VerifiedBy {
            get {
                return ResourceManager.GetString("VerifiedBy", resourceCulture);
            }
        }
        
        public static string VerifiedDate {
            get {
                return ResourceManager.GetString("VerifiedDate", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string ViewAll {
            get {
                return ResourceManager.GetString("ViewAll", resourceCulture);
            }
        }
        
        public static string ViewArchive {
            get {
                return ResourceManager.GetString("ViewArchive", resourceCulture);
            }
        }
        
        public static string ViewDismissed {
            get {
                return ResourceManager.GetString("ViewDismissed", resourceCulture);
            }
        }
    }
}
