/*
 * Carries the opt-in and opt-out page content: HTML header and body, plain footer text, contact
 * email and phone, and the company logo link.
 */
namespace Portable.Dtos.Monitor.OsiDetails;

public class BiosecurityOptPageHtmlDto
{
    public string OptInPageHeaderHtml { get; set; }
    public string OptInPageContentHtml { get; set; }
    public string OptInPageFooterText { get; set; }
    /// <summary>
    /// This download-template button flag exists only for the opt-in page.
    /// </summary>
    public bool OptInPageIncludeDownloadTemplateButton { get; set; }
    public string OptOutPageHeaderHtml { get; set; }
    public string OptOutPageContentHtml { get; set; }
    public string OptOutPageFooterText { get; set; }
    public string ContactEmail { get; set; }
    public string ContactPhone { get; set; }
    public string CompanyLogoUrl_NonEditable { get; set; }
}
