/*
 * Company size bands. None is 0 and has no Description, so it shows its readable name.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums;

public enum CompanySize
{
    None,
    [Description("Fewer than 20")]
    Size20LessThan,
    [Description("20 to 50")]
    Size20to50,
    [Description("51 to 200")]
    Size51to200,
    [Description("201 or more")]
    Size201andUp
}
