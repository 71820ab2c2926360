namespace BriroBex.Portable.Common.Constants;

public static class FileConstants
{
    /// <summary>
    /// The upload limit of 20 MB (20,971,520 bytes) as shown to users.
    /// </summary>
    public const string MaxFileSizeMbText = "20 MB";
}
