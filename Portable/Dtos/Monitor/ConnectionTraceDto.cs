/*
 * Wraps the steps of a movement trace.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class ConnectionTraceDto
{
    public List<MovementTracingStepDto> MovementTracingSteps { get; set; }
}
