/*
 * Maps legacy icon names to the icon class strings used by the web assets. Each value is a const
 * string, so its text is copied into every assembly that reads it at build time. Changing a value
 * takes effect there only after those assemblies are rebuilt. Names and values are not one to one:
 * several names share a value, and many values carry a numbered variant suffix that the name does
 * not mention.
 */
namespace Brirobex.WebBlazor.Components.Constants;

/// <summary>
/// Used to map Legacy BrirobexIcons to webblazor assets.
/// </summary>
public static class BrirobexIcons
{
    public const string AlertCircle = "icon-alert-circle";
    public const string AlertTriangle = "icon-alert-triangle";
    public const string Archive = "icon-archive";
    /// <summary>
    /// Same value as LogIn4 below, so both names give the same icon, and editing one leaves the
    /// other unchanged.
    /// </summary>
    public const string Arrival = "icon-log-in-04";
    public const string ArrowLeft = "icon-arrow-left";
    public const string ArrowRight = "icon-arrow-right";
    public const string ArrowUpRight = "icon-arrow-up-right";
    public const string Attachment = "icon-attachment-01";
    public const string BellRinging = "icon-bell-ringing-03";
    public const string Biosecurity = "icon-biosecurity-1";
    public const string Brush1 = "icon-brush-01";
    public const string Calendar = "icon-calendar";
    public const string CameraFill = "icon-camera-01";
    public const string Check = "icon-check";
    public const string CheckCircle = "icon-check-circle";
    public const string CheckCircleBroken = "icon-check-circle-broken";
    public const string CheckDone = "icon-check-done-01";
    /// <summary>
    /// CheckIn and CheckOut use log-in-01 and log-out-02. These are different variants from LogOut
    /// (log-out-01) and LogOut4 (log-out-04) further down.
    /// </summary>
    public const string CheckIn = "icon-log-in-01";
    public const string CheckOut = "icon-log-out-02";
    public const string CheckSquare = "icon-check-square";
    public const string ChevronDown = "icon-chevron-down";
    public const string ChevronLeft = "icon-chevron-left";
    public const string ChevronRight = "icon-chevron-right";
    public const string ChevronUp = "icon-chevron-up";
    public const string Circle = "icon-circle";
    public const string Clock = "icon-clock";
    public const string ClockFastForward = "icon-clock-fast-forward";
    /// <summary>
    /// Sits out of alphabetical order; member order has no effect on const values, so moving it
    /// changes nothing.
    /// </summary>
    public const string XClose = "icon-x-close";
    /// <summary>
    /// From here the names describe a meaning, while the values keep the asset's own name, such as
    /// building-06 for a company.
    /// </summary>
    public const string CompanyBuilding = "icon-building-06";
    public const string ConnectivityBarChart = "icon-bar-chart-05";
    public const string ContractorLayersThree = "icon-layers-three-01";
    /// <summary>
    /// Copy and Copy2 point at two different classes, copy-02 and copy-06; the digit in the name is
    /// not the asset number.
    /// </summary>
    public const string Copy = "icon-copy-02";
    public const string Copy2 = "icon-copy-06";
    public const string CreditCardX = "icon-credit-card-x";
    public const string CurrencyDollarCircle = "icon-currency-dollar-circle";
    public const string Cursor1 = "icon-cursor-01";
    public const string Dashboard = "icon-dashboard";
    public const string DocumentFile = "icon-file-04";
    public const string DocumentFileWithContent = "icon-file-06";
    public const string DotsGrid = "icon-dots-grid";
    public const string Download = "icon-download-01";
    public const string Edit = "icon-edit-05";
    public const string Eye = "icon-eye";
    public const string EyeOff = "icon-eye-off";
    public const string Folder = "icon-folder";
    public const string Film02 = "icon-film-02";
    public const string FilterFunnel = "icon-filter-funnel-01";
    public const string FilterLines = "icon-filter-lines";
    public const string GraduationHat01 = "icon-graduation-hat-01";
    public const string HelpSupport = "icon-help-circle";
    public const string Home2 = "icon-home-02";
    /// <summary>
    /// Holds the same value as CheckSquare, so the two names are interchangeable.
    /// </summary>
    public const string IconCheckSquare = "icon-check-square";
    public const string Image01 = "icon-image-01";
    public const string InfoCircle = "icon-info-circle";
    /// <summary>
    /// Same value as Mail further down.
    /// </summary>
    public const string MailOne = "icon-mail-01";
    public const string KebabDotsVertical = "icon-dots-vertical";
    public const string LayersTwo = "icon-layers-two-01";
    /// <summary>
    /// Shares its value with ContractorLayersThree above.
    /// </summary>
    public const string LayersThree = "icon-layers-three-01";
    public const string Lightning = "icon-lightning-01";
    public const string LinkExternal = "icon-link-external-01";
    /// <summary>
    /// The only value here that uses the icon2- prefix rather than icon-, so a search for icon-
    /// values will not find it.
    /// </summary>
    public const string LinkSource = "icon2-link-source";
    public const string List = "icon-list";
    public const string LocationAdd = "icon-location-06";
    public const string LocationGroup = "icon-location-05";
    public const string LocationProperty = "icon-location-property";
    public const string LocationRemove = "icon-location-02";
    public const string LocationVisiting = "icon-location";
    public const string LogIn4 = "icon-log-in-04";
    public const string LogOut = "icon-log-out-01";
    public const string LogOut4 = "icon-log-out-04";
    public const string Mail = "icon-mail-01";
    public const string MedicalCross = "icon-medical-cross";
    public const string MessageChatCircle = "icon-message-chat-circle";
    public const string MessageSquare = "icon-message-square-02";
    public const string PencilEdit = "icon-edit-02";
    public const string Pentagon = "icon-pentagon";
    public const string PhoneCall = "icon-phone-call-01";
    public const string Placeholder = "icon-placeholder";
    public const string Plus = "icon-plus";
    public const string PlusCircle = "icon-plus-circle";
    public const string PlusSquare = "icon-plus-square";
    public const string PlusFile = "icon-file-plus-02";
    public const string PublicGlobe = "icon-globe-04";
    /// <summary>
    /// Refresh and Refresh2 map to the refresh-ccw-01 and refresh-ccw-02 classes.
    /// </summary>
    public const string Refresh = "icon-refresh-ccw-01";
    public const string Refresh2 = "icon-refresh-ccw-02";
    public const string Repeat01 = "icon-repeat-01";
    public const string ReportingLineChart = "icon-line-chart-up-03";
    public const string ReverseLeft = "icon-reverse-left";
    public const string Route = "icon-route";
    public const string Save = "icon-save-01";
    public const string Search = "icon-search-sm";
    public const string Send = "icon-send-01";
    public const string Settings = "icon-settings-01";
    public const string Share = "icon-share-01";
    public const string Skew = "icon-skew";
    public const string SlashDivider = "icon-slash-divider";
    /// <summary>
    /// Star6 and Stars02 carry the asset number in their names, while Star omits it and points at
    /// star-01.
    /// </summary>
    public const string Star = "icon-star-01";
    public const string Star6 = "icon-star-06";
    public const string Stars02 = "icon-stars-02";
    public const string SwitchHorizontal = "icon-switch-horizontal-01";
    public const string TaskClipboard = "icon-clipboard-check";
    public const string TeamsUsers = "icon-users-01";
    public const string Trash = "icon-trash-01";
    /// <summary>
    /// Upload is the upload-cloud-02 class, while Upload3 is the plain upload-03 class.
    /// </summary>
    public const string Upload = "icon-upload-cloud-02";
    public const string Upload3 = "icon-upload-03";
    public const string User = "icon-user-01";
    public const string UserPlus = "icon-user-plus-01";
    public const string UsersPlus = "icon-users-plus";
    public const string VerifiedCheck = "icon-check-verified-03";
    public const string VolumeMax = "icon-volume-max";
    public const string XCircle = "icon-x-circle";
}
