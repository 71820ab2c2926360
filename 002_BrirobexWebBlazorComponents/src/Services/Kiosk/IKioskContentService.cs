/*
 * Declares the asynchronous contract a kiosk page uses to load a property's content, with each
 * call taking a property id and an auth code. The content covers names, logo, QR code, jobs,
 * monitoring companies, hosts, flow state, rules, risks, boundary, locations of interest, check-in
 * questions and contact. Subscribers can hook the ContentChanged event.
 */
using System.Timers;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Microsoft.AspNetCore.Components;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Monitor;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Portable.Dtos.Users;


namespace Brirobex.WebBlazor.Components.Services.Kiosk;

public interface IKioskContentService
{
    event EventHandler ContentChanged;
    /// <summary>
    /// Unlike most members here, this takes a long propertyId, a NavigationManager and an
    /// isCheckInLink flag, and reports only a bool.
    /// </summary>
    Task<bool> CheckVersionAndContent(long propertyId, string authCode, NavigationManager navigationManager, bool isCheckInLink);
    Task<string> GetCurrentPropertyName(string propertyId, string authCode);
    Task<string> GetCompanyLogo(string propertyId, string authCode);
    Task<string> GetCompanyName(string propertyId, string authCode);
    Task<string> GetQrCode(string farmId, string authCode);
    Task<bool> ShowQr(string farmId, string authCode);
    Task<List<JobDto>> GetPropertyJobs(string propertyId, string authCode);
    Task<List<KioskMonitoringCompanyDto>> GetMonitoringCompanies(string propertyId, string authCode);
    /// <summary>
    /// Hosts come back as long keys paired with strings rather than as DTOs.
    /// </summary>
    Task<List<KeyValuePair<long, string>>> GetPropertyHosts(string propertyId, string authCode);
    Task<KioskStateFlowDto> GetKioskFlowState(string propertyId, string authCode);
    Task<PropertyRulesDto> GetPropertyRulesDtoById(string propertyId, string authCode);
    /// <summary>
    /// Most methods take propertyId as a string, but the risk, boundary and location methods take a
    /// long, so callers may need to convert it.
    /// </summary>
    Task<List<RiskDto>> GetAllRiskDtos(long propertyId, string authCode);
    /// <summary>
    /// Adds an optional UTC cutoff to the arguments taken by GetAllRiskDtos.
    /// </summary>
    Task<List<RiskDto>> GetUnreadRiskDtos(long propertyId, string authCode, DateTime? sinceUtc);
    Task<PropertyLocationDto> GetPropertyBoundary(long propertyId, string authCode);
    Task<List<LocationOfInterestModel>> GetLocationOfInterestModels(long propertyId, string authCode);
    Task<List<CheckInQuestionDto>> CheckInQuestions(string farmId, string authCode);
    Task<ContactDto> GetPropertyContact(string propertyId, string authCode);
}
