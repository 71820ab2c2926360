/*
 * Builds the model for a connection trace view from a server trace. It converts each movement
 * tracing step and attaches the property and connection-type filters the caller passes in.
 */
using Brirobex.WebBlazor.Components.Models;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Monitor;
using System.Collections.Generic;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    internal static class ConnectionTraceDtoExtensions
    {
        internal static ConnectionTraceModel ToModel(this ConnectionTraceDto dto, 
            List<MovementPropertyIdDto> propertiesOfInterest,
            List<OsiConnectionType> selectedConnectionTypes)
        {
            return new ConnectionTraceModel()
            {
                Movements = dto.MovementTracingSteps.Select(mts => mts.ToModel()).ToList(),
                PropertiesOfInterest = propertiesOfInterest,
                SelectedConnectionTypes = selectedConnectionTypes
            };
        }
    }
}
