/*
 * Names of deployment environments; some, such as UAT and Uat, differ only by case.
 */
namespace Portable.Dtos.Enums;

public enum EnvironmentType
{
    Local,
    CI,
    CD2,
    Dev1,
    Dev2,
    Dev3,
    Test,
    UAT,
    Production,
    Prod,
    Live,
    ATO,
    Dev,
    Qa,
    Support,
    Uat,
    Indemnity,
    Demo,
}
