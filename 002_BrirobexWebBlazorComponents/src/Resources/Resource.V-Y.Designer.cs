namespace Brirobex.WebBlazor.Components.Resources {
    public partial class Resource {
        
        public static string ViewHistory {
            get {
                return ResourceManager.GetString("ViewHistory", resourceCulture);
            }
        }
        
        public static string ViewPlanComparison {
            get {
                return ResourceManager.GetString("ViewPlanComparison", resourceCulture);
            }
        }
        
        public static string ViewPricingButtonText {
            get {
                return ResourceManager.GetString("ViewPricingButtonText", resourceCulture);
            }
        }
        
        public static string ViewProperties {
            get {
                return ResourceManager.GetString("ViewProperties", resourceCulture);
            }
        }
        
        public static string ViewProperty {
            get {
                return ResourceManager.GetString("ViewProperty", resourceCulture);
            }
        }
        
        public static string ViewUpdateCreateRisksToKeepYourTeamSafe {
            get {
                return ResourceManager.GetString("ViewUpdateCreateRisksToKeepYourTeamSafe", resourceCulture);
            }
        }
        
        public static string Visited {
            get {
                return ResourceManager.GetString("Visited", resourceCulture);
            }
        }
        
        public static string VisitedProperties {
            get {
                return ResourceManager.GetString("VisitedProperties", resourceCulture);
            }
        }
        
        public static string VisitedPropertiesDeleted {
            get {
                return ResourceManager.GetString("VisitedPropertiesDeleted", resourceCulture);
            }
        }
        
        public static string VisitedPropertiesEdited {
            get {
                return ResourceManager.GetString("VisitedPropertiesEdited", resourceCulture);
            }
        }
        
        public static string Visitor {
            get {
                return ResourceManager.GetString("Visitor", resourceCulture);
            }
        }

        public static string VisitorLog {
            get {
                return ResourceManager.GetString("VisitorLog", resourceCulture);
            }
        }
        
        public static string VisitorManagement {
            get {
                return ResourceManager.GetString("VisitorManagement", resourceCulture);
            }
        }
        
        public static string VisitorsLockedDescription {
            get {
                return ResourceManager.GetString("VisitorsLockedDescription", resourceCulture);
            }
        }
        
        public static string VisitorsPageTitle {
            get {
                return ResourceManager.GetString("VisitorsPageTitle", resourceCulture);
            }
        }
        
        public static string VisitorsTabCompanyHeader {
            get {
                return ResourceManager.GetString("VisitorsTabCompanyHeader", resourceCulture);
            }
        }
        
        public static string VisitorsTabDocumentsHeader {
            get {
                return ResourceManager.GetString("VisitorsTabDocumentsHeader", resourceCulture);
            }
        }
        
        public static string VisitorsTabInductedHeader {
            get {
                return ResourceManager.GetString("VisitorsTabInductedHeader", resourceCulture);
            }
        }
        
        public static string VisitorsTabInductedOnHeader {
            get {
                return ResourceManager.GetString("VisitorsTabInductedOnHeader", resourceCulture);
            }
        }
        
        public static string VisitorsTabLastVisitedHeader {
            get {
                return ResourceManager.GetString("VisitorsTabLastVisitedHeader", resourceCulture);
            }
        }
        
        public static string VisitorsTabNameHeader {
            get {
                return ResourceManager.GetString("VisitorsTabNameHeader", resourceCulture);
            }
        }
        
        public static string WantToCheckInQuicklyInFuture {
            get {
                return ResourceManager.GetString("WantToCheckInQuicklyInFuture", resourceCulture);
            }
        }
        
        public static string WantToGetInvolved {
            get {
                return ResourceManager.GetString("WantToGetInvolved", resourceCulture);
            }
        }
        
        public static string Warden {
            get {
                return ResourceManager.GetString("Warden", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WasRemovedAsPropertyAdmin {
            get {
                return ResourceManager.GetString("WasRemovedAsPropertyAdmin", resourceCulture);
            }
        }
        
        public static string WasSetAsPropertyAdmin {
            get {
                return ResourceManager.GetString("WasSetAsPropertyAdmin", resourceCulture);
            }
        }
        
        public static string WasSetAsPropertyContact {
            get {
                return ResourceManager.GetString("WasSetAsPropertyContact", resourceCulture);
            }
        }
        
        public static string WasTheWantedAnswer {
            get {
                return ResourceManager.GetString("WasTheWantedAnswer", resourceCulture);
            }
        }
        
        public static string WeDoBoth {
            get {
                return ResourceManager.GetString("WeDoBoth", resourceCulture);
            }
        }
        
        public static string Week {
            get {
                return ResourceManager.GetString("Week", resourceCulture);
            }
        }
        
        public static string WeekAgo {
            get {
                return ResourceManager.GetString("WeekAgo", resourceCulture);
            }
        }
        
        public static string WeeklyReportUnsubscribeCheckSubtitle {
            get {
                return ResourceManager.GetString("WeeklyReportUnsubscribeCheckSubtitle", resourceCulture);
            }
        }
        
        public static string WeeklyReportUnsubscribeCheckTitle {
            get {
                return ResourceManager.GetString("WeeklyReportUnsubscribeCheckTitle", resourceCulture);
            }
        }
        
        public static string WeeklyReportUnsubscribedSuccessfullySubtitle {
            get {
                return ResourceManager.GetString("WeeklyReportUnsubscribedSuccessfullySubtitle", resourceCulture);
            }
        }
        
        public static string WeeklyReportUnsubscribedSuccessfullyTitle {
            get {
                return ResourceManager.GetString("WeeklyReportUnsubscribedSuccessfullyTitle", resourceCulture);
            }
        }
        
        public static string Weeks {
            get {
                return ResourceManager.GetString("Weeks", resourceCulture);
            }
        }
        
        public static string WeeksAgo {
            get {
                return ResourceManager.GetString("WeeksAgo", resourceCulture);
            }
        }
        
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string WelcomeBack {
            get {
                return ResourceManager.GetString("WelcomeBack", resourceCulture);
            }
        }
        
        public static string WelcomeBackFormat {
            get {
                return ResourceManager.GetString("WelcomeBackFormat", resourceCulture);
            }
        }
        
        public static string WelcomeTo {
            get {
                return ResourceManager.GetString("WelcomeTo", resourceCulture);
            }
        }
        
        public static string WelcomeToBrirobex {
            get {
                return ResourceManager.GetString("WelcomeToBrirobex", resourceCulture);
            }
        }
        
        public static string WelcomeToBrirobexRegister {
            get {
                return ResourceManager.GetString("WelcomeToBrirobexRegister", resourceCulture);
            }
        }
        
        public static string WellDoneOnCompletingAGoodDaysWork {
            get {
                return ResourceManager.GetString("WellDoneOnCompletingAGoodDaysWork", resourceCulture);
            }
        }
        
        public static string WeManageProperties {
            get {
                return ResourceManager.GetString("WeManageProperties", resourceCulture);
            }
        }
        
        public static string WeManagePropertiesDescription {
            get {
                return ResourceManager.GetString("WeManagePropertiesDescription", resourceCulture);
            }
        }
        
        public static string WeThinkThisBasedOnTheInviteFromTheCompanyBelow {
            get {
                return ResourceManager.GetString("WeThinkThisBasedOnTheInviteFromTheCompanyBelow", resourceCulture);
            }
        }
        
        public static string WeveSentAnEmailToTheCompanyAdminOnHowToTurnOnRecording {
            get {
                return ResourceManager.GetString("WeveSentAnEmailToTheCompanyAdminOnHowToTurnOnRecording", resourceCulture);
            }
        }
        
        public static string WeveSentARequestForYouToJoinThisUserInBrirobex {
            get {
                return ResourceManager.GetString("WeveSentARequestForYouToJoinThisUserInBrirobex", resourceCulture);
            }
        }
        
        public static string WeVisitProperties {
            get {
                return ResourceManager.GetString("WeVisitProperties", resourceCulture);
            }
        }
        
        public static string WeVisitPropertiesDescription {
            get {
                return ResourceManager.GetString("WeVisitPropertiesDescription", resourceCulture);
            }
        }
        
        public static string WeWillNotifyTheHost {
            get {
                return ResourceManager.GetString("WeWillNotifyTheHost", resourceCulture);
            }
        }
        
        public static string WeWorkTogetherWithIndustry {
            get {
                return ResourceManager.GetString("WeWorkTogetherWithIndustry", resourceCulture);
            }
        }
        
        public static string WeWorkTogetherWithIndustryBodiesSentence {
            get {
                return ResourceManager.GetString("WeWorkTogetherWithIndustryBodiesSentence", resourceCulture);
            }
        }
        
        public static string WhatAreYouAlreadyDoingToProtectYourProperties {
            get {
                return ResourceManager.GetString("WhatAreYouAlreadyDoingToProtectYourProperties", resourceCulture);
            }
        }
        
        public static string WhatAreYouUpToToday {
            get {
                return ResourceManager.GetString("WhatAreYouUpToToday", resourceCulture);
            }
        }
        
        public static string WhatDoesYourCompanyDo {
            get {
                return ResourceManager.GetString("WhatDoesYourCompanyDo", resourceCulture);
            }
        }
        
        public static string WhatDoYouGet {
            get {
                return ResourceManager.GetString("WhatDoYouGet", resourceCulture);
            }
        }
        
        public static string WhatEquipmentAssetWasAffected {
            get {
                return ResourceManager.GetString("WhatEquipmentAssetWasAffected", resourceCulture);
            }
        }
        
        public static string WhatIndustryAreYouWorkingIn {
            get {
                return ResourceManager.GetString("WhatIndustryAreYouWorkingIn", resourceCulture);
            }
        }
        
        public static string WhatIsYourCompanySize {
            get {
                return ResourceManager.GetString("WhatIsYourCompanySize", resourceCulture);
            }
        }
        
        public static string WhatIsYourEmailAddress {
            get {
                return ResourceManager.GetString("WhatIsYourEmailAddress", resourceCulture);
            }
        }
        
        public static string WhatIsYourMobilePhoneNumber {
            get {
                return ResourceManager.GetString("WhatIsYourMobilePhoneNumber", resourceCulture);
            }
        }
        
        public static string WhatIsYourName {
            get {
                return ResourceManager.GetString("WhatIsYourName", resourceCulture);
            }
        }
        
        public static string WhatNext {
            get {
                return ResourceManager.GetString("WhatNext", resourceCulture);
            }
        }
        
        public static string WhatPartOfTheEquipmentAssetsWasAffected {
            get {
                return ResourceManager.GetString("WhatPartOfTheEquipmentAssetsWasAffected", resourceCulture);
            }
        }
        
        public static string WhatPartOfTheVehicleWasAffected {
            get {
                return ResourceManager.GetString("WhatPartOfTheVehicleWasAffected", resourceCulture);
            }
        }
        
        public static string WhatsYourCompanyName {
            get {
                return ResourceManager.GetString("WhatsYourCompanyName", resourceCulture);
            }
        }
        
        public static string WhatsYourRole {
            get {
                return ResourceManager.GetString("WhatsYourRole", resourceCulture);
            }
        }
        
        public static string WhatsYourRoleDescription {
            get {
                return ResourceManager.GetString("WhatsYourRoleDescription", resourceCulture);
            }
        }
        
        public static string WhatTypeOfDamageTheft {
            get {
                return ResourceManager.GetString("WhatTypeOfDamageTheft", resourceCulture);
            }
        }
        
        public static string WhatVehicleWasAffected {
            get {
                return ResourceManager.GetString("WhatVehicleWasAffected", resourceCulture);
            }
        }
        
        public static string WhatWillThisDoForYou {
            get {
                return ResourceManager.GetString("WhatWillThisDoForYou", resourceCulture);
            }
        }
        
        public static string WhatYouGetLine1 {
            get {
                return ResourceManager.GetString("WhatYouGetLine1", resourceCulture);
            }
        }
        
        public static string WhatYouGetLine2 {
            get {
                return ResourceManager.GetString("WhatYouGetLine2", resourceCulture);
            }
        }
        
        public static string WhatYouGetLine3 {
            get {
                return ResourceManager.GetString("WhatYouGetLine3", resourceCulture);
            }
        }
        
        public static string WhatYourCompanyDoes {
            get {
                return ResourceManager.GetString("WhatYourCompanyDoes", resourceCulture);
            }
        }
        
        public static string WhenDoesTaskNeedToBeCompleted {
            get {
                return ResourceManager.GetString("WhenDoesTaskNeedToBeCompleted", resourceCulture);
            }
        }
        
        public static string WhereTheRiskIsLocated {
            get {
                return ResourceManager.GetString("WhereTheRiskIsLocated", resourceCulture);
            }
        }
        
        public static string WhoAreYouSeeing {
            get {
                return ResourceManager.GetString("WhoAreYouSeeing", resourceCulture);
            }
        }
        
        public static string WhoCanSeeTheTaskCreatedFromTemplate {
            get {
                return ResourceManager.GetString("WhoCanSeeTheTaskCreatedFromTemplate", resourceCulture);
            }
        }
        
        public static string WhosHere {
            get {
                return ResourceManager.GetString("WhosHere", resourceCulture);
            }
        }
        
        public static string WhoShouldVisitorsContact {
            get {
                return ResourceManager.GetString("WhoShouldVisitorsContact", resourceCulture);
            }
        }
        
        public static string WhoToAccess {
            get {
                return ResourceManager.GetString("WhoToAccess", resourceCulture);
            }
        }
        
        public static string WouldYouLikeDownloadIncidentReportFor {
            get {
                return ResourceManager.GetString("WouldYouLikeDownloadIncidentReportFor", resourceCulture);
            }
        }
        
        public static string WouldYouLikeDownloadRiskReportFor {
            get {
                return ResourceManager.GetString("WouldYouLikeDownloadRiskReportFor", resourceCulture);
            }
        }
        
        public static string WriteHere {
            get {
                return ResourceManager.GetString("WriteHere", resourceCulture);
            }
        }
        
        public static string WriteYourMessageHere {
            get {
                return ResourceManager.GetString("WriteYourMessageHere", resourceCulture);
            }
        }
        
        public static string WriteYourMessageHereOptional {
            get {
                return ResourceManager.GetString("WriteYourMessageHereOptional", resourceCulture);
            }
        }
        
        public static string XFromYTurnedRecordingOnOnZ {
            get {
                return ResourceManager.GetString("XFromYTurnedRecordingOnOnZ", resourceCulture);
            }
        }
        
        public static string XOfY {
            get {
                return ResourceManager.GetString("XOfY", resourceCulture);
            }
        }
        
        public static string XStepsAway {
            get {
                return ResourceManager.GetString("XStepsAway", resourceCulture);
            }
        }
        
        public static string XSuccessfullyUploaded {
            get {
                return ResourceManager.GetString("XSuccessfullyUploaded", resourceCulture);
            }
        }
        
        public static string XTasksSelected {
            get {
                return ResourceManager.GetString("XTasksSelected", resourceCulture);
            }
        }
        
        public static string XThatAreYStepsAway {
            get {
                return ResourceManager.GetString("XThatAreYStepsAway", resourceCulture);
            }
        }
        
        public static string XThinksThisIsYourProperty {
            get {
                return ResourceManager.GetString("XThinksThisIsYourProperty", resourceCulture);
            }
        }
        
        public static string YearAgo {
            get {
                return ResourceManager.GetString("YearAgo", resourceCulture);
            }
        }
        
        public static string Years {
            get {
                return ResourceManager.GetString("Years", resourceCulture);
            }
        }
        
        public static string YearsAgo {
            get {
                return ResourceManager.GetString("YearsAgo", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        public static string YesItIs {
            get {
                return ResourceManager.GetString("YesItIs", resourceCulture);
            }
        }
        
        public static string YesOrNo {
            get {
                return ResourceManager.GetString("YesOrNo", resourceCulture);
            }
        }
        
        public static string YesSave {
            get {
                return ResourceManager.GetString("YesSave", resourceCulture);
            }
        }
        
        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }
        
        public static string YesTurnOnRecording {
            get {
                return ResourceManager.GetString("YesTurnOnRecording", resourceCulture);
            }
        }
        
        public static string YesUpdate {
            get {
                return ResourceManager.GetString("YesUpdate", resourceCulture);
            }
        }
        
        public static string You {
            get {
                return ResourceManager.GetString("You", resourceCulture);
            }
        }
        
        public static string YouAreAlreadyProtectingYourPropertiesSentence {
            get {
                return ResourceManager.GetString("YouAreAlreadyProtectingYourPropertiesSentence", resourceCulture);
            }
        }
        
        public static string YouAreCheckedInX {
            get {
                return ResourceManager.GetString("YouAreCheckedInX", resourceCulture);
            }
        }
        
        public static string YouCanCompleteYourSetupAndTurnOnRecordingLater {
            get {
                return ResourceManager.GetString("YouCanCompleteYourSetupAndTurnOnRecordingLater", resourceCulture);
            }
        }
        
        public static string YouCanCompleteYourSetupLater {
            get {
                return ResourceManager.GetString("YouCanCompleteYourSetupLater", resourceCulture);
            }
        }
        
        public static string YouCanDeleteAPointOnYourBoundaryBy {
            get {
                return ResourceManager.GetString("YouCanDeleteAPointOnYourBoundaryBy", resourceCulture);
            }
        }
        
        public static string YouCannotManageRisksOnThisProperty {
            get {
                return ResourceManager.GetString("YouCannotManageRisksOnThisProperty", resourceCulture);
            }
        }
        
        public static string YouCanNowCheckInAtAnyProp {
            get {
                return ResourceManager.GetString("YouCanNowCheckInAtAnyProp", resourceCulture);
            }
        }
        
        public static string YouDontHaveAccessToCompanyIncidentsToUpgrade {
            get {
                return ResourceManager.GetString("YouDontHaveAccessToCompanyIncidentsToUpgrade", resourceCulture);
            }
        }
        
        public static string YouDontHaveAccessToThisPage {
            get {
                return ResourceManager.GetString("YouDontHaveAccessToThisPage", resourceCulture);
            }
        }
        
        public static string YouDontHaveATeamsAccountLearnMoreAboutTeams {
            get {
                return ResourceManager.GetString("YouDontHaveATeamsAccountLearnMoreAboutTeams", resourceCulture);
            }
        }
        
        public static string YouHaveNoCheckInQuestions {
            get {
                return ResourceManager.GetString("YouHaveNoCheckInQuestions", resourceCulture);
            }
        }
        
        public static string YouHaveNoCompanies {
            get {
                return ResourceManager.GetString("YouHaveNoCompanies", resourceCulture);
            }
        }
        
        public static string YouHaveNoContractors {
            get {
                return ResourceManager.GetString("YouHaveNoContractors", resourceCulture);
            }
        }
        
        public static string YouHaveNoVisitors {
            get {
                return ResourceManager.GetString("YouHaveNoVisitors", resourceCulture);
            }
        }
        
        public static string YouHavePendingInvitesAwaitingYourResponsePleaseTakeAMomentToAcceptOrDeny {
            get {
                return ResourceManager.GetString("YouHavePendingInvitesAwaitingYourResponsePleaseTakeAMomentToAcceptOrDeny", resourceCulture);
            }
        }
        
        public static string YoullNeedToFixThoseErrorsOrSkip {
            get {
                return ResourceManager.GetString("YoullNeedToFixThoseErrorsOrSkip", resourceCulture);
            }
        }
        
        public static string YouNeedAnAdminToUpgrade {
            get {
                return ResourceManager.GetString("YouNeedAnAdminToUpgrade", resourceCulture);
            }
        }
        
        public static string YouNeedToBeACompanyAdminToTurnOnRecordingMessage {
            get {
                return ResourceManager.GetString("YouNeedToBeACompanyAdminToTurnOnRecordingMessage", resourceCulture);
            }
        }
        
        public static string YourActiveCompanyIs {
            get {
                return ResourceManager.GetString("YourActiveCompanyIs", resourceCulture);
            }
        }
        
        public static string YourAdminsAre {
            get {
                return ResourceManager.GetString("YourAdminsAre", resourceCulture);
            }
        }
        
        public static string YourCompany {
            get {
                return ResourceManager.GetString("YourCompany", resourceCulture);
            }
        }
        
        public static string YourCompanyDoesntHaveAny {
            get {
                return ResourceManager.GetString("YourCompanyDoesntHaveAny", resourceCulture);
            }
        }
        
        public static string YourCompanyHasNoArchivedDocuments {
            get {
                return ResourceManager.GetString("YourCompanyHasNoArchivedDocuments", resourceCulture);
            }
        }
        
        public static string YourCompanyHasNoDocuments {
            get {
                return ResourceManager.GetString("YourCompanyHasNoDocuments", resourceCulture);
            }
        }
        
        public static string YourCompanyHasNoTeams {
            get {
                return ResourceManager.GetString("YourCompanyHasNoTeams", resourceCulture);
            }
        }
        
        public static string YourCompanyName {
            get {
                return ResourceManager.GetString("YourCompanyName", resourceCulture);
            }
        }
        
        public static string YourCompanysIndustry {
            get {
                return ResourceManager.GetString("YourCompanysIndustry", resourceCulture);
            }
        }
        
        public static string YourCompanySize {
            get {
                return ResourceManager.GetString("YourCompanySize", resourceCulture);
            }
        }
        
        public static string YourCurrentBiosecuritySummaryAndActivity {
            get {
                return ResourceManager.GetString("YourCurrentBiosecuritySummaryAndActivity", resourceCulture);
            }
        }
        
        public static string YourDetails {
            get {
                return ResourceManager.GetString("YourDetails", resourceCulture);
            }
        }
        
        public static string YoureGoodToGo {
            get {
                return ResourceManager.GetString("YoureGoodToGo", resourceCulture);
            }
        }
        
        public static string YoureGoodToGoName {
            get {
                return ResourceManager.GetString("YoureGoodToGoName", resourceCulture);
            }
        }
        
        public static string YoureHelpingYourIndustryToBetterManageBiosecurityRisks {
            get {
                return ResourceManager.GetString("YoureHelpingYourIndustryToBetterManageBiosecurityRisks", resourceCulture);
            }
        }
        
        public static string YourEmailAddress {
            get {
                return ResourceManager.GetString("YourEmailAddress", resourceCulture);
            }
        }
        
        public static string YoureUpToDate {
            get {
                return ResourceManager.GetString("YoureUpToDate", resourceCulture);
            }
        }
        
        public static string YourIndustryBodyGets {
            get {
                return ResourceManager.GetString("YourIndustryBodyGets", resourceCulture);
            }
        }
        
        public static string YourJobTitle {
            get {
                return ResourceManager.GetString("YourJobTitle", resourceCulture);
            }
        }
        
        public static string YourKiosk {
            get {
                return ResourceManager.GetString("YourKiosk", resourceCulture);
            }
        }
        
        public static string YourName {
            get {
                return ResourceManager.GetString("YourName", resourceCulture);
            }
        }
        
        public static string YourPassword {
            get {
                return ResourceManager.GetString("YourPassword", resourceCulture);
            }
        }
        
        public static string YourPhoneNumber {
            get {
                return ResourceManager.GetString("YourPhoneNumber", resourceCulture);
            }
        }
        
        public static string YourPhoto {
            get {
                return ResourceManager.GetString("YourPhoto", resourceCulture);
            }
        }
        
        public static string YourProperties {
            get {
                return ResourceManager.GetString("YourProperties", resourceCulture);
            }
        }
        
        public static string YourProperty {
            get {
                return ResourceManager.GetString("YourProperty", resourceCulture);
            }
        }
        
        public static string YourPropertyDoesntHaveAny {
            get {
                return ResourceManager.GetString("YourPropertyDoesntHaveAny", resourceCulture);
            }
        }
        
        public static string YourTeamDoesntHaveAnyMembers {
            get {
                return ResourceManager.GetString("YourTeamDoesntHaveAnyMembers", resourceCulture);
            }
        }
        
        public static string YourVisitorDoesntHaveAny {
            get {
                return ResourceManager.GetString("YourVisitorDoesntHaveAny", resourceCulture);
            }
        }
        
        public static string YouveBeenCheckedOut {
            get {
                return ResourceManager.GetString("YouveBeenCheckedOut", resourceCulture);
            }
        }
        
        public static string YouveInvitedYourContractor {
            get {
                return ResourceManager.GetString("YouveInvitedYourContractor", resourceCulture);
            }
        }
        
        public static string YouveInvitedYourContractorSubheading {
            get {
                return ResourceManager.GetString("YouveInvitedYourContractorSubheading", resourceCulture);
            }
        }
        
        public static string AssignedToEveryone {
            get {
                return ResourceManager.GetString("AssignedToEveryone", resourceCulture);
            }
        }
        
        public static string AssignedToMe {
            get {
                return ResourceManager.GetString("AssignedToMe", resourceCulture);
            }
        }
        
        public static string HideCompletedTasks {
            get {
                return ResourceManager.GetString("HideCompletedTasks", resourceCulture);
            }
        }
        
        public static string IncludeArchivedTasks {
            get {
                return ResourceManager.GetString("IncludeArchivedTasks", resourceCulture);
            }
        }
        
        public static string NoDueDate {
            get {
                return ResourceManager.GetString("NoDueDate", resourceCulture);
            }
        }
        
        public static string OverdueTasks {
            get {
                return ResourceManager.GetString("OverdueTasks", resourceCulture);
            }
        }
        
        public static string PropertyManagerMoveNewIncidentOwnerConfirm {
            get {
                return ResourceManager.GetString("PropertyManagerMoveNewIncidentOwnerConfirm", resourceCulture);
            }
        }
        
        public static string ThisMoveCanBeReversed {
            get {
                return ResourceManager.GetString("ThisMoveCanBeReversed", resourceCulture);
            }
        }
    }
}
