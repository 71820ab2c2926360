/*
 * Pairs a monitoring company with its opt page content; IsApproved is false when no company is
 * set.
 */
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor.OsiDetails;

namespace Brirobex.WebBlazor.Components.Models
{
    public class MonitoringCompanyOptModel
    {
        public MonitoringCompanyDto? Dto { get; set; }
        public BiosecurityOptPageHtmlDto? PageContentDto { get; set; }
        public bool IsApproved => Dto?.Approved ?? false;
    }
}
