#pragma warning disable 1591

namespace Brirobex.WebBlazor.Components.Resources {
    using System;
    
    
    public partial class Resource {

        /// <summary>
        ///   Looks up a localized string similar to Hour.
        /// </summary>
        public static string HourSingluar {
            get {
                return ResourceManager.GetString("HourSingluar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours of Work.
        /// </summary>
        public static string HoursOfWork {
            get {
                return ResourceManager.GetString("HoursOfWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours.
        /// </summary>
        public static string HoursPlural {
            get {
                return ResourceManager.GetString("HoursPlural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How does sharing work?.
        /// </summary>
        public static string HowDoesSharingWork {
            get {
                return ResourceManager.GetString("HowDoesSharingWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If there are days lost, roughly how many days were lost. This might be due to the person being unable to work normally or not wishing to work.
        /// </summary>
        public static string HowManyDaysLostPrompt {
            get {
                return ResourceManager.GetString("HowManyDaysLostPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How many people who work at those properties (including casuals, contractors and yourself)?.
        /// </summary>
        public static string HowManyPeopleAreInYourCompany {
            get {
                return ResourceManager.GetString("HowManyPeopleAreInYourCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How many properties does your company have?.
        /// </summary>
        public static string HowManyPropertiesDoesYourCompanyHave {
            get {
                return ResourceManager.GetString("HowManyPropertiesDoesYourCompanyHave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How Serious Was It?.
        /// </summary>
        public static string HowSerious {
            get {
                return ResourceManager.GetString("HowSerious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How Severe Was The Injury?.
        /// </summary>
        public static string HowSevereWasTheInjury {
            get {
                return ResourceManager.GetString("HowSevereWasTheInjury", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to add a risk.
        /// </summary>
        public static string HowToAddARisk {
            get {
                return ResourceManager.GetString("HowToAddARisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to add a task.
        /// </summary>
        public static string HowToAddATask {
            get {
                return ResourceManager.GetString("HowToAddATask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How To Manage Incidents.
        /// </summary>
        public static string HowToManageIncidents {
            get {
                return ResourceManager.GetString("HowToManageIncidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How would you like to get your report?.
        /// </summary>
        public static string HowWouldYouLikeToGetYourReport {
            get {
                return ResourceManager.GetString("HowWouldYouLikeToGetYourReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How your business identifies the property=&gt;The property you use to identify the business premises (e.g. shop, building or factory).
        /// </summary>
        public static string HowYourCompanyIdentifiesTheProperty {
            get {
                return ResourceManager.GetString("HowYourCompanyIdentifiesTheProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hyperlink.
        /// </summary>
        public static string Hyperlink {
            get {
                return ResourceManager.GetString("Hyperlink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Id.
        /// </summary>
        public static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email/Id.
        /// </summary>
        public static string IdOrEmail {
            get {
                return ResourceManager.GetString("IdOrEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If manual recording is preferred.
        /// </summary>
        public static string IfManualRecordingIsPreferred {
            get {
                return ResourceManager.GetString("IfManualRecordingIsPreferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you archive a document, it won&apos;t appear on the Internal view but all past check-ins will remain.
        /// </summary>
        public static string IfYouArchiveDocument {
            get {
                return ResourceManager.GetString("IfYouArchiveDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you need to find and request access in your company instead of creating a new one.
        /// </summary>
        public static string IfYouNeedCompanyAccess {
            get {
                return ResourceManager.GetString("IfYouNeedCompanyAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you turn on recording, you will be able to view the audit trail and who interacted with your posts.
        /// </summary>
        public static string IfYouTurnOnRecordingParagraph {
            get {
                return ResourceManager.GetString("IfYouTurnOnRecordingParagraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I have completed the actions on my Action Plan.
        /// </summary>
        public static string IHaveCompletedTheActions {
            get {
                return ResourceManager.GetString("IHaveCompletedTheActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        public static string Images {
            get {
                return ResourceManager.GetString("Images", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image size too large.
        /// </summary>
        public static string ImageSizeTooLargeErrorMessage {
            get {
                return ResourceManager.GetString("ImageSizeTooLargeErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploaded file type not supported.
        /// </summary>
        public static string ImageTypeNotSupportedErrorMessage {
            get {
                return ResourceManager.GetString("ImageTypeNotSupportedErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Important.
        /// </summary>
        public static string Important {
            get {
                return ResourceManager.GetString("Important", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Important Note.
        /// </summary>
        public static string ImportantNote {
            get {
                return ResourceManager.GetString("ImportantNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It may take some time to reflect in Offside.by.Brirobex.
        /// </summary>
        public static string ImportantNoteContent {
            get {
                return ResourceManager.GetString("ImportantNoteContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In.
        /// </summary>
        public static string In {
            get {
                return ResourceManager.GetString("In", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inactive.
        /// </summary>
        public static string Inactive {
            get {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident.
        /// </summary>
        public static string Incident {
            get {
                return ResourceManager.GetString("Incident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Area.
        /// </summary>
        public static string IncidentArea {
            get {
                return ResourceManager.GetString("IncidentArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The area of the property where the incident has occurred.
        /// </summary>
        public static string IncidentAreaHelperText {
            get {
                return ResourceManager.GetString("IncidentAreaHelperText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In your own words explain what happened and give details about effects on the property).
        /// </summary>
        public static string IncidentDescriptionHelperText {
            get {
                return ResourceManager.GetString("IncidentDescriptionHelperText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Details.
        /// </summary>
        public static string IncidentDetails {
            get {
                return ResourceManager.GetString("IncidentDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Briefly describe the important facts of the incident.
        /// </summary>
        public static string IncidentDetailsInfo {
            get {
                return ResourceManager.GetString("IncidentDetailsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Give us as many details as you can.
        /// </summary>
        public static string IncidentFormSubtitle {
            get {
                return ResourceManager.GetString("IncidentFormSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Management.
        /// </summary>
        public static string IncidentManagement {
            get {
                return ResourceManager.GetString("IncidentManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take control of your incidents by organising them into alternative groups/labels.
        /// </summary>
        public static string IncidentManagementInfo {
            get {
                return ResourceManager.GetString("IncidentManagementInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The incident does not have a Manager assigned.
        /// </summary>
        public static string IncidentManagerUnassignedError {
            get {
                return ResourceManager.GetString("IncidentManagerUnassignedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Map.
        /// </summary>
        public static string IncidentMapPrompt {
            get {
                return ResourceManager.GetString("IncidentMapPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Reminders.
        /// </summary>
        public static string IncidentReminders {
            get {
                return ResourceManager.GetString("IncidentReminders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage and encourage incident closure.
        /// </summary>
        public static string IncidentRemindersSubtitle {
            get {
                return ResourceManager.GetString("IncidentRemindersSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Reporting.
        /// </summary>
        public static string IncidentReporting {
            get {
                return ResourceManager.GetString("IncidentReporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incidents.
        /// </summary>
        public static string Incidents {
            get {
                return ResourceManager.GetString("Incidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incidents archive.
        /// </summary>
        public static string IncidentsArchive {
            get {
                return ResourceManager.GetString("IncidentsArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When did this incident occur?.
        /// </summary>
        public static string IncidentSelectDateAndTime {
            get {
                return ResourceManager.GetString("IncidentSelectDateAndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Achieve faster incident resolution and effective mitigation measures for you and your business.
        /// </summary>
        public static string IncidentsFeatureDescription {
            get {
                return ResourceManager.GetString("IncidentsFeatureDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incidents&amp;Risks.
        /// </summary>
        public static string IncidentsFeatureName {
            get {
                return ResourceManager.GetString("IncidentsFeatureName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage risks and resolve incidents.
        /// </summary>
        public static string IncidentsFeatureTagLine {
            get {
                return ResourceManager.GetString("IncidentsFeatureTagLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optionally describe how this incident could relate to any risks at your properties.
        /// </summary>
        public static string IncidentsLinkRiskDescription {
            get {
                return ResourceManager.GetString("IncidentsLinkRiskDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link risks.
        /// </summary>
        public static string IncidentsLinkRisks {
            get {
                return ResourceManager.GetString("IncidentsLinkRisks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incidents reported.
        /// </summary>
        public static string IncidentsReported {
            get {
                return ResourceManager.GetString("IncidentsReported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For incidents to appear as resolved they have to have all the tasks completed.
        /// </summary>
        public static string IncidentStatusDescription {
            get {
                return ResourceManager.GetString("IncidentStatusDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What happened?.
        /// </summary>
        public static string IncidentTitleHint {
            get {
                return ResourceManager.GetString("IncidentTitleHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;p&gt;Incidents are issues, problems or emergencies at your property that you need to be aware of as a business and report to your insurance.. &lt;/p&gt;.
        /// </summary>
        public static string IncidentTooltip {
            get {
                return ResourceManager.GetString("IncidentTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include photos in the report.
        /// </summary>
        public static string IncludePhotosInReport {
            get {
                return ResourceManager.GetString("IncludePhotosInReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Individual Spreadsheet.
        /// </summary>
        public static string IndividualSpreadsheet {
            get {
                return ResourceManager.GetString("IndividualSpreadsheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visitor Registered.
        /// </summary>
        public static string Inducted {
            get {
                return ResourceManager.GetString("Inducted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visitor Registered By: {0} - {1}.
        /// </summary>
        public static string InductedByXOnY {
            get {
                return ResourceManager.GetString("InductedByXOnY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registered.
        /// </summary>
        public static string InductedCheckmark {
            get {
                return ResourceManager.GetString("InductedCheckmark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Industry.
        /// </summary>
        public static string Industry {
            get {
                return ResourceManager.GetString("Industry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to #IndustryId.
        /// </summary>
        public static string IndustryIdHashTag {
            get {
                return ResourceManager.GetString("IndustryIdHashTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Infinity Symbol.
        /// </summary>
        public static string InfinitySymbol {
            get {
                return ResourceManager.GetString("InfinitySymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information about the property and contact.
        /// </summary>
        public static string InformationAboutThePropertyAndContact {
            get {
                return ResourceManager.GetString("InformationAboutThePropertyAndContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information about your property.
        /// </summary>
        public static string InformationAboutYourProperty {
            get {
                return ResourceManager.GetString("InformationAboutYourProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information to show.
        /// </summary>
        public static string InformationToShow {
            get {
                return ResourceManager.GetString("InformationToShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        public static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In the event of a biosecurity concern, you may need to close the property to visitors.
        /// </summary>
        public static string InTheEventOfABiosecurityConcernParagraph {
            get {
                return ResourceManager.GetString("InTheEventOfABiosecurityConcernParagraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Introduction.
        /// </summary>
        public static string Introduction {
            get {
                return ResourceManager.GetString("Introduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Comment Text.
        /// </summary>
        public static string InvalidComment {
            get {
                return ResourceManager.GetString("InvalidComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid email, e.g.jo@email.com.
        /// </summary>
        public static string InvalidEmailPrompt {
            get {
                return ResourceManager.GetString("InvalidEmailPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oh NO!.
        /// </summary>
        public static string InvalidFormMessage {
            get {
                return ResourceManager.GetString("InvalidFormMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password must contain at least {0} characters and include 1 capital letter, 1 small letter, and 1 number.
        /// </summary>
        public static string InvalidPasswordError {
            get {
                return ResourceManager.GetString("InvalidPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid phone number, i.e.0400123123.
        /// </summary>
        public static string InvalidPhoneNumberPrompt {
            get {
                return ResourceManager.GetString("InvalidPhoneNumberPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password you entered is invalid.
        /// </summary>
        public static string InvalidResetPassword {
            get {
                return ResourceManager.GetString("InvalidResetPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Investigation Notes.
        /// </summary>
        public static string InvestigationNotes {
            get {
                return ResourceManager.GetString("InvestigationNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite.
        /// </summary>
        public static string Invite {
            get {
                return ResourceManager.GetString("Invite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite All.
        /// </summary>
        public static string InviteAll {
            get {
                return ResourceManager.GetString("InviteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have {0} contacts in your contact book. Would you like to re-invite all of these people to your company?.
        /// </summary>
        public static string InviteAllConfirmation {
            get {
                return ResourceManager.GetString("InviteAllConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} users will be sent an email invitation to become a member of your company.
        /// </summary>
        public static string InviteAllDescriptionFormatPlural {
            get {
                return ResourceManager.GetString("InviteAllDescriptionFormatPlural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} user will be sent an email invitation to become a member of your company.
        /// </summary>
        public static string InviteAllDescriptionFormatSingular {
            get {
                return ResourceManager.GetString("InviteAllDescriptionFormatSingular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting.
        /// </summary>
        public static string Invited {
            get {
                return ResourceManager.GetString("Invited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite link invalid.
        /// </summary>
        public static string InviteLinkInvalid {
            get {
                return ResourceManager.GetString("InviteLinkInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite resent.
        /// </summary>
        public static string InviteResent {
            get {
                return ResourceManager.GetString("InviteResent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An invitation to join {0} has been sent to {1}.
        /// </summary>
        public static string InviteSent {
            get {
                return ResourceManager.GetString("InviteSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite Users.
        /// </summary>
        public static string InviteUsers {
            get {
                return ResourceManager.GetString("InviteUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite users through the portal.
        /// </summary>
        public static string InviteUsersDescription {
            get {
                return ResourceManager.GetString("InviteUsersDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You will need the email address or phone number to invite them. Do this on your &lt;a href=&apos;{0}&apos; target=&apos;_blank&apos;&gt;contact book&lt;/a&gt;..
        /// </summary>
        public static string InviteUserTemplateDescriptionMarkup {
            get {
                return ResourceManager.GetString("InviteUserTemplateDescriptionMarkup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite your contractor to Brirobex.
        /// </summary>
        public static string InviteYourContractorToBrirobex {
            get {
                return ResourceManager.GetString("InviteYourContractorToBrirobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is notifiable event.
        /// </summary>
        public static string IsNotifiableEvent {
            get {
                return ResourceManager.GetString("IsNotifiableEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Required.
        /// </summary>
        public static string IsRequired {
            get {
                return ResourceManager.GetString("IsRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is this a notifiable event?.
        /// </summary>
        public static string IsThisANotifiableEvent {
            get {
                return ResourceManager.GetString("IsThisANotifiableEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is this property yours?.
        /// </summary>
        public static string IsThisPropertyYours {
            get {
                return ResourceManager.GetString("IsThisPropertyYours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is {0} yours?.
        /// </summary>
        public static string IsXYours {
            get {
                return ResourceManager.GetString("IsXYours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Your Company New To Brirobex?.
        /// </summary>
        public static string IsYourCompanyNewToBrirobex {
            get {
                return ResourceManager.GetString("IsYourCompanyNewToBrirobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job.
        /// </summary>
        public static string Job {
            get {
                return ResourceManager.GetString("Job", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs.
        /// </summary>
        public static string Jobs {
            get {
                return ResourceManager.GetString("Jobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job scheduled. Check Hangfire for status..
        /// </summary>
        public static string JobScheduledCheckHangfire {
            get {
                return ResourceManager.GetString("JobScheduledCheckHangfire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs.
        /// </summary>
        public static string JobsHelp {
            get {
                return ResourceManager.GetString("JobsHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job lists.
        /// </summary>
        public static string JobsLists {
            get {
                return ResourceManager.GetString("JobsLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Job.
        /// </summary>
        public static string JobsSelectedFormat {
            get {
                return ResourceManager.GetString("JobsSelectedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Talk to us you @ one industry per post.
        /// </summary>
        public static string JobsTalkToUs {
            get {
                return ResourceManager.GetString("JobsTalkToUs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Title.
        /// </summary>
        public static string JobTitle {
            get {
                return ResourceManager.GetString("JobTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job title (i.e. electrician, plumber).
        /// </summary>
        public static string JobTitleField {
            get {
                return ResourceManager.GetString("JobTitleField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join a Company.
        /// </summary>
        public static string JoinACompany {
            get {
                return ResourceManager.GetString("JoinACompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined.
        /// </summary>
        public static string Joined {
            get {
                return ResourceManager.GetString("Joined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join Brirobex for FREE.
        /// </summary>
        public static string JoinBrirobexForFree {
            get {
                return ResourceManager.GetString("JoinBrirobexForFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join the Brirobex community.
        /// </summary>
        public static string JoinTheBrirobexCommunity {
            get {
                return ResourceManager.GetString("JoinTheBrirobexCommunity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jump to.
        /// </summary>
        public static string JumpTo {
            get {
                return ResourceManager.GetString("JumpTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Just now.
        /// </summary>
        public static string JustNow {
            get {
                return ResourceManager.GetString("JustNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep editing.
        /// </summary>
        public static string KeepEditing {
            get {
                return ResourceManager.GetString("KeepEditing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kiosk.
        /// </summary>
        public static string Kiosk {
            get {
                return ResourceManager.GetString("Kiosk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kiosk Alert Badge Unread.
        /// </summary>
        public static string KioskAlertBadgeUnread {
            get {
                return ResourceManager.GetString("KioskAlertBadgeUnread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ditch the clipboard and move to digital site record keeping.  See who&apos;s going to be at your property at any time. .
        /// </summary>
        public static string KioskFeatureDescription {
            get {
                return ResourceManager.GetString("KioskFeatureDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kiosk.
        /// </summary>
        public static string KioskFeatureName {
            get {
                return ResourceManager.GetString("KioskFeatureName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kiosk Features.
        /// </summary>
        public static string KioskFeatures {
            get {
                return ResourceManager.GetString("KioskFeatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage safety on entry to your property.
        /// </summary>
        public static string KioskFeatureTagLine {
            get {
                return ResourceManager.GetString("KioskFeatureTagLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kiosk URL Link.
        /// </summary>
        public static string KioskUrlLink {
            get {
                return ResourceManager.GetString("KioskUrlLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Know who&apos;s working alone or in far off properties..
        /// </summary>
        public static string KnowWhoIsWorkingAloneOrInFarOffProperties {
            get {
                return ResourceManager.GetString("KnowWhoIsWorkingAloneOrInFarOffProperties", resourceCulture);
            }
        }
        
        public static string DORBEDORContactEmail {
            get {
                return ResourceManager.GetString("DORBEDORContactEmail", resourceCulture);
            }
        }
        
        public static string DORBEDORContactNumber {
            get {
                return ResourceManager.GetString("DORBEDORContactNumber", resourceCulture);
            }
        }
        
        public static string DORBEDORRequestedContentEnd {
            get {
                return ResourceManager.GetString("DORBEDORRequestedContentEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labels.
        /// </summary>
        public static string Labels {
            get {
                return ResourceManager.GetString("Labels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Seen.
        /// </summary>
        public static string LastSeen {
            get {
                return ResourceManager.GetString("LastSeen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Seen At.
        /// </summary>
        public static string LastSeenAt {
            get {
                return ResourceManager.GetString("LastSeenAt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Updated.
        /// </summary>
        public static string LastUpdated {
            get {
                return ResourceManager.GetString("LastUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latitude.
        /// </summary>
        public static string Latitude {
            get {
                return ResourceManager.GetString("Latitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latitude Must Be Between 90s.
        /// </summary>
        public static string LatitudeMustBeBetween90s {
            get {
                return ResourceManager.GetString("LatitudeMustBeBetween90s", resourceCulture);
            }
        }
        
        public static string LeanneStewart {
            get {
                return ResourceManager.GetString("JordanBlake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Success Manager.
        /// </summary>
        public static string LeanneStewartTitle {
            get {
                return ResourceManager.GetString("JordanBlakeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more.
        /// </summary>
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn More About Brirobex.
        /// </summary>
        public static string LearnMoreAboutBrirobex {
            get {
                return ResourceManager.GetString("LearnMoreAboutBrirobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more here.
        /// </summary>
        public static string LearnMoreHere {
            get {
                return ResourceManager.GetString("LearnMoreHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave.
        /// </summary>
        public static string Leave {
            get {
                return ResourceManager.GetString("Leave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length(m).
        /// </summary>
        public static string LengthMeters {
            get {
                return ResourceManager.GetString("LengthMeters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less than a min ago.
        /// </summary>
        public static string LessThanAMinAgo {
            get {
                return ResourceManager.GetString("LessThanAMinAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Let&apos;s get started by finding your company.
        /// </summary>
        public static string LetsGetStartedByFindingYourCompany {
            get {
                return ResourceManager.GetString("LetsGetStartedByFindingYourCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get started and let&apos;s get you on to Brirobex!.
        /// </summary>
        public static string LetsRegister {
            get {
                return ResourceManager.GetString("LetsRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priced per property (location).
        /// </summary>
        public static string LicensePerProperty {
            get {
                return ResourceManager.GetString("LicensePerProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Likelihood (no. of days).
        /// </summary>
        public static string Likelihood {
            get {
                return ResourceManager.GetString("Likelihood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link already used.
        /// </summary>
        public static string LinkAlreadyUsed {
            get {
                return ResourceManager.GetString("LinkAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This link has already been used. Check your email inbox and try again..
        /// </summary>
        public static string LinkAlreadyUsedCheckEmailTryAgain {
            get {
                return ResourceManager.GetString("LinkAlreadyUsedCheckEmailTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked.
        /// </summary>
        public static string Linked {
            get {
                return ResourceManager.GetString("Linked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked Incidents.
        /// </summary>
        public static string LinkedIncidents {
            get {
                return ResourceManager.GetString("LinkedIncidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to These are small issues or problems at your property that you as a business would like to track.  If you want to do this - please tick the box and tell us a bit about the problem.
        /// </summary>
        public static string LinkedIncidentsHelpText {
            get {
                return ResourceManager.GetString("LinkedIncidentsHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked Tasks.
        /// </summary>
        public static string LinkedTasks {
            get {
                return ResourceManager.GetString("LinkedTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Expired Or Failed.
        /// </summary>
        public static string LinkExpiredOrFailed {
            get {
                return ResourceManager.GetString("LinkExpiredOrFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link has expired.
        /// </summary>
        public static string LinkHasExpired {
            get {
                return ResourceManager.GetString("LinkHasExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This link has expired. Check your email inbox and try again..
        /// </summary>
        public static string LinkHasExpiredCheckEmailTryAgain {
            get {
                return ResourceManager.GetString("LinkHasExpiredCheckEmailTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link not found.
        /// </summary>
        public static string LinkNotFound {
            get {
                return ResourceManager.GetString("LinkNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link has expired or has already been used. Check your email inbox and try again..
        /// </summary>
        public static string LinkNotFoundCheckEmailTryAgain {
            get {
                return ResourceManager.GetString("LinkNotFoundCheckEmailTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} risks selected.
        /// </summary>
        public static string LinkRiskDialogSelectedCount {
            get {
                return ResourceManager.GetString("LinkRiskDialogSelectedCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How does linking risks work?.
        /// </summary>
        public static string LinkRiskDialogSubtitle {
            get {
                return ResourceManager.GetString("LinkRiskDialogSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy &amp; link risks.
        /// </summary>
        public static string LinkRiskDialogTitle {
            get {
                return ResourceManager.GetString("LinkRiskDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked Risk.
        /// </summary>
        public static string LinkRiskGoToSource {
            get {
                return ResourceManager.GetString("LinkRiskGoToSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlink From Source.
        /// </summary>
        public static string LinkRiskUnlinkFromSource {
            get {
                return ResourceManager.GetString("LinkRiskUnlinkFromSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;p&gt; Brirobex will search for an incident that matches these terms.&lt;/p&gt;.
        /// </summary>
        public static string LinkSuggestedPropertyLineOne {
            get {
                return ResourceManager.GetString("LinkSuggestedPropertyLineOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select available risks below &lt;/p&gt;.
        /// </summary>
        public static string LinkSuggestedPropertyLineThree {
            get {
                return ResourceManager.GetString("LinkSuggestedPropertyLineThree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If any risks match watch for changes marked : &lt;mark&gt;like this&lt;mark&gt;.
        /// </summary>
        public static string LinkSuggestedPropertyLineTwo {
            get {
                return ResourceManager.GetString("LinkSuggestedPropertyLineTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View linked tasks.
        /// </summary>
        public static string LinkTasksDialogDescription {
            get {
                return ResourceManager.GetString("LinkTasksDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy &amp; link tasks.
        /// </summary>
        public static string LinkTasksDialogTitle {
            get {
                return ResourceManager.GetString("LinkTasksDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location Details.
        /// </summary>
        public static string LocationDetails {
            get {
                return ResourceManager.GetString("LocationDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location of Incident.
        /// </summary>
        public static string LocationOfIncident {
            get {
                return ResourceManager.GetString("LocationOfIncident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include details about the exact area or where on the property this incident occurred.
        /// </summary>
        public static string LocationOfIncidentInfo {
            get {
                return ResourceManager.GetString("LocationOfIncidentInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where The Injury Happened.
        /// </summary>
        public static string LocationOfInjury {
            get {
                return ResourceManager.GetString("LocationOfInjury", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging out - log in as the user who received this link.
        /// </summary>
        public static string LoggingOutLogInAsUserWhoReceivedThisLink {
            get {
                return ResourceManager.GetString("LoggingOutLogInAsUserWhoReceivedThisLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login as the user who received this link.
        /// </summary>
        public static string LoginAsUserWhoReceivedThisLink {
            get {
                return ResourceManager.GetString("LoginAsUserWhoReceivedThisLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        public static string LoginNoun {
            get {
                return ResourceManager.GetString("LoginNoun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login to Brirobex to upgrade your plan.
        /// </summary>
        public static string LoginToBrirobexToUpgradePlan {
            get {
                return ResourceManager.GetString("LoginToBrirobexToUpgradePlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log in.
        /// </summary>
        public static string LogInVerb {
            get {
                return ResourceManager.GetString("LogInVerb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logo.
        /// </summary>
        public static string Logo {
            get {
                return ResourceManager.GetString("Logo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a logo for personalisation.
        /// </summary>
        public static string LogoDescription {
            get {
                return ResourceManager.GetString("LogoDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging out to use this link.
        /// </summary>
        public static string LogOutFirstToUseThisLink {
            get {
                return ResourceManager.GetString("LogOutFirstToUseThisLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Longitude.
        /// </summary>
        public static string Longitude {
            get {
                return ResourceManager.GetString("Longitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Longitude must be between 180s.
        /// </summary>
        public static string LongitudeMustBeBetween180s {
            get {
                return ResourceManager.GetString("LongitudeMustBeBetween180s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Looks like you&apos;re new. Let&apos;s get you registered..
        /// </summary>
        public static string LooksLikeYoureNewLetsGetYouRegistered {
            get {
                return ResourceManager.GetString("LooksLikeYoureNewLetsGetYouRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Looks like you&apos;re not a company admin. Contact your company admin to get access to subscription details..
        /// </summary>
        public static string LooksLikeYoureNotACompanyAdmin {
            get {
                return ResourceManager.GetString("LooksLikeYoureNotACompanyAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If there are days lost, roughly how many days were lost. This might be due to the person being unable to work normally or not wishing to work.
        /// </summary>
        public static string LostTimeInjuryPrompt {
            get {
                return ResourceManager.GetString("LostTimeInjuryPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make a copy.
        /// </summary>
        public static string MakeACopy {
            get {
                return ResourceManager.GetString("MakeACopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Managed.
        /// </summary>
        public static string Managed {
            get {
                return ResourceManager.GetString("Managed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Managed Properties (locations).
        /// </summary>
        public static string ManagedProperties {
            get {
                return ResourceManager.GetString("ManagedProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage incidents reported by your team no matter where they are.
        /// </summary>
        public static string ManageIncidentsReportedByYourTeamNoMatterWhereTheyAre {
            get {
                return ResourceManager.GetString("ManageIncidentsReportedByYourTeamNoMatterWhereTheyAre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Markers.
        /// </summary>
        public static string ManageMarkers {
            get {
                return ResourceManager.GetString("ManageMarkers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Management.
        /// </summary>
        public static string Management {
            get {
                return ResourceManager.GetString("Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Management Actions.
        /// </summary>
        public static string ManagementActions {
            get {
                return ResourceManager.GetString("ManagementActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage property.
        /// </summary>
        public static string ManageProperty {
            get {
                return ResourceManager.GetString("ManageProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add your name and email or phone number to access your company&apos;s Brirobex account.
        /// </summary>
        public static string ManagePropertyAccessDescription {
            get {
                return ResourceManager.GetString("ManagePropertyAccessDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Risks and Incidents.
        /// </summary>
        public static string ManageRisksAndIncidents {
            get {
                return ResourceManager.GetString("ManageRisksAndIncidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage your properties and invite contacts.
        /// </summary>
        public static string ManageYourPropertiesAndInviteContactsHere {
            get {
                return ResourceManager.GetString("ManageYourPropertiesAndInviteContactsHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;p&gt; Subscription pricing applies per property/place you manage&lt;/p&gt;.
        /// </summary>
        public static string ManageYourPropertiesPlan {
            get {
                return ResourceManager.GetString("ManageYourPropertiesPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage your property through the Brirobex portal.
        /// </summary>
        public static string ManageYourPropertyThroughTheBrirobexPortal {
            get {
                return ResourceManager.GetString("ManageYourPropertyThroughTheBrirobexPortal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Key.
        /// </summary>
        public static string MapKey {
            get {
                return ResourceManager.GetString("MapKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping.
        /// </summary>
        public static string Mapping {
            get {
                return ResourceManager.GetString("Mapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum {0} Characters.
        /// </summary>
        public static string MaxCharacters {
            get {
                return ResourceManager.GetString("MaxCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Steps.
        /// </summary>
        public static string MaxSteps {
            get {
                return ResourceManager.GetString("MaxSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Value Validation.
        /// </summary>
        public static string MaxValueValidation {
            get {
                return ResourceManager.GetString("MaxValueValidation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member.
        /// </summary>
        public static string Member {
            get {
                return ResourceManager.GetString("Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Members.
        /// </summary>
        public static string Members {
            get {
                return ResourceManager.GetString("Members", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Members on site.
        /// </summary>
        public static string MembersOnsite {
            get {
                return ResourceManager.GetString("MembersOnsite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Members overdue.
        /// </summary>
        public static string MembersOverdue {
            get {
                return ResourceManager.GetString("MembersOverdue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min.
        /// </summary>
        public static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Ago.
        /// </summary>
        public static string MinAgo {
            get {
                return ResourceManager.GetString("MinAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimised.
        /// </summary>
        public static string Minimised {
            get {
                return ResourceManager.GetString("Minimised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mins.
        /// </summary>
        public static string Mins {
            get {
                return ResourceManager.GetString("Mins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mins ago.
        /// </summary>
        public static string MinsAgo {
            get {
                return ResourceManager.GetString("MinsAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to minute ago.
        /// </summary>
        public static string MinuteAgo {
            get {
                return ResourceManager.GetString("MinuteAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to minutes ago.
        /// </summary>
        public static string MinutesAgo {
            get {
                return ResourceManager.GetString("MinutesAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mitigations.
        /// </summary>
        public static string Mitigations {
            get {
                return ResourceManager.GetString("Mitigations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mitigation Status.
        /// </summary>
        public static string MitigationStatus {
            get {
                return ResourceManager.GetString("MitigationStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mobile check-in.
        /// </summary>
        public static string MobileCheckIn {
            get {
                return ResourceManager.GetString("MobileCheckIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month Ago.
        /// </summary>
        public static string MonthAgo {
            get {
                return ResourceManager.GetString("MonthAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monthly Subscription.
        /// </summary>
        public static string MonthlySubscription {
            get {
                return ResourceManager.GetString("MonthlySubscription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Months.
        /// </summary>
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Months Ago.
        /// </summary>
        public static string MonthsAgo {
            get {
                return ResourceManager.GetString("MonthsAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More Info.
        /// </summary>
        public static string MoreInfo {
            get {
                return ResourceManager.GetString("MoreInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movement.
        /// </summary>
        public static string Movement {
            get {
                return ResourceManager.GetString("Movement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movement Date.
        /// </summary>
        public static string MovementDate {
            get {
                return ResourceManager.GetString("MovementDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movement Edited By.
        /// </summary>
        public static string MovementEditedBy {
            get {
                return ResourceManager.GetString("MovementEditedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movements.
        /// </summary>
        public static string Movements {
            get {
                return ResourceManager.GetString("Movements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movement Successfully Saved.
        /// </summary>
        public static string MovementSuccessfullySaved {
            get {
                return ResourceManager.GetString("MovementSuccessfullySaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movement Type.
        /// </summary>
        public static string MovementType {
            get {
                return ResourceManager.GetString("MovementType", resourceCulture);
            }
        }
        
        public static string MultipleMonitoringCompanies {
            get {
                return ResourceManager.GetString("MultipleMonitoringCompanies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be 3 digits.
        /// </summary>
        public static string MustBe3Digits {
            get {
                return ResourceManager.GetString("MustBe3Digits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be a decimal number between {0} and {1}.
        /// </summary>
        public static string MustBeADecimalNumberBetweenXAndY {
            get {
                return ResourceManager.GetString("MustBeADecimalNumberBetweenXAndY", resourceCulture);
            }
        }
    }
}
