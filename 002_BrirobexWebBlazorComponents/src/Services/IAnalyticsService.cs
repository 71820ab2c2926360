/*
 * Tracks the start of registration from a TrackRegistrationDto and returns a bool.
 */
using Portable.Dtos;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IAnalyticsService
{
    Task<bool> TrackRegistrationStarted(TrackRegistrationDto trackDto);
}
