namespace BriroBex.Portable.Common.Constants;

public static class PhonePrefixConstants
{
    /// <summary>
    /// The calling code the United States and Canada share.
    /// </summary>
    public const string USOrCanadaPhonePrefix = "+1";
}
