using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums.Companies;

// The trial's required "how many properties" choice lists these; no file names a value, so the ranges are plain ones.
public enum CompanyPropertiesCount
{
    [Description("1 to 5")]
    OneToFive,
    [Description("6 to 20")]
    SixToTwenty,
    [Description("21 to 100")]
    TwentyOneToOneHundred,
    [Description("More than 100")]
    MoreThanOneHundred
}
