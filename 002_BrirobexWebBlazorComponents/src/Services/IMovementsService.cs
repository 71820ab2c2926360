/*
 * Reads and writes movements for an OSI company: the form template, listings, single reports,
 * edits, deletions, CSV uploads, and the set of movement types a company uses.
 */
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos;
using Portable.Dtos.Monitor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IMovementsService
    {
        Task<GetMovementFormTemplateDto> GetFormTemplate(long osiCompanyId);
        Task<List<ViewMovementDto>> GetMovements(long osiCompanyId);
        Task<Response<long>> ReportMovement(ReportedMovementDto movement);
        /// <summary>
        /// An edit takes the same ReportedMovementDto as ReportMovement plus the existing movement
        /// id. Both calls return a Response&lt;long&gt;.
        /// </summary>
        Task<Response<long>> EditMovement(long movementId, ReportedMovementDto movement);
        Task<long> DeleteMovement(long movementId);
        /// <summary>
        /// Each upload call takes one OsiConnectionType together with its whole list of CSV rows.
        /// </summary>
        Task<bool> UploadMovements(long osiCompanyId, OsiConnectionType movementType, List<MovementUploadCsvRow> movementCsvRows);
        Task<List<OsiConnectionType>> GetMovementTypesUsedByCompany(long companyId);
    }
}
