/*
 * Form data for a bulk upload: a company id, a name, a farm connection type and the uploaded file
 * model.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using BriroBex.Portable.Common.DataEnums;

namespace Brirobex.WebBlazor.Components.Models
{
    class BulkUploadModel
    {
        public long CompanyId { get; set; }
        public string? Name { get; set; }
        public CompanyFarmConnectionType ConnectionType { get; set; }
        public FileUploadModel? FileUploadModel { get; set; }
    }
}
