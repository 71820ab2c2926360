using Ganss.Xss;

namespace BriroBex.Portable.Common.Utils;

public static class HtmlSanitizerFactory
{
    /// <summary>
    /// A sanitizer for page content written by administrators: the default safe tags and attributes, with
    /// class names kept for styling.
    /// </summary>
    public static HtmlSanitizer Get()
    {
        var sanitizer = new HtmlSanitizer();
        sanitizer.AllowedAttributes.Add("class");
        return sanitizer;
    }
}
