/*
 * The only member, FreeEmail, is value 0 and also the default.
 */
namespace BriroBex.Portable.Common.Enums;

public enum RegistrationType
{
    FreeEmail
}
