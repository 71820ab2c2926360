using System.ComponentModel;

namespace BriroBex.Portable.Common.DataEnums;

/// <summary>
/// Why a property was suggested to a user. The descriptions of the Existing reasons are formats: {0} is the
/// name of the property it matches and, for CompleteChangeCanTxn, {1} the identifier it was matched by.
/// Declared from highest to lowest priority.
/// </summary>
public enum SuggestedPropertyReasonType
{
    [Description("It matches {0} by its {1}.")]
    ExistingPropertyCompleteChangeCanTxn,
    [Description("It matches {0} in a data entry sheet.")]
    ExistingPropertyDataEntrySheet,
    [Description("It matches {0} in the records of your organisation.")]
    ExistingPropertyEGG,
    [Description("It matches {0} in recorded activity.")]
    ExistingPropertyMiningEvent,
    [Description("Your biosecurity organisation suggested it.")]
    NewPropertyOSI,
    [Description("It was suggested from your account details.")]
    NewPropertyUser
}
