/*
 * Registers the client's services with the dependency injection container through extension
 * methods that each return the same IServiceCollection, so startup code can chain them.
 * AddComponentServices maps each component-layer interface to its client implementation.
 * AddFactories supplies the map factory, and AddCommonUtils adds password validation and
 * navigation helpers. AddFeatureFlags builds a ConfigCat client from configuration and exposes
 * flags through IFeatureFlagService. The methods share no state beyond the collection, so their
 * order matters only if two of them register the same interface; the later registration then wins
 * when a single instance is resolved.
 */
using System;
using System.Net.Http;
using ConfigCat.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Client.Services.Companies;
using Brirobex.WebBlazor.Client.Services.Kiosk;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Client.Services.Tasks;
using Brirobex.WebBlazor.Client.Services.Teams;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Caches;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Services.Tasks;

namespace Brirobex.WebBlazor.Client.Services;

internal static class ServiceCollectionExtensions
{
    /// <summary>
    /// Most services are scoped, so each scope gets its own instance. The kiosk timer, the
    /// date-time provider and the two registration states are singletons, shared by every consumer
    /// for the container's lifetime, so registration progress survives navigation between pages.
    /// </summary>
    internal static IServiceCollection AddComponentServices(this IServiceCollection services)
    {
        // AddLocalization registers the string localizer factory and IStringLocalizer<T>, which
        // localized components resolve.
        return services
            .AddLocalization()
            .AddScoped<IHttpService, HttpService>()
            .AddScoped<IErrorService, ErrorService>()
            .AddScoped<IUserService, UserService>()
            .AddScoped<IAccountService, AccountService>()
            .AddScoped<ITaskService, TaskService>()
            .AddScoped<INavMenuService, NavMenuService>()
            .AddScoped<IPropertyService, PropertyService>()
            .AddScoped<IKioskService, KioskService>()
            .AddScoped<IKioskContentService, KioskContentService>()
            .AddScoped<ICheckInLinkService, CheckInLinkService>()
            .AddScoped<ICompanyService, CompanyService>()
            .AddScoped<ICompanyContractorService, CompanyContractorService>()
            .AddScoped<IQuestionService, QuestionService>()
            .AddScoped<IJobService, JobService>()
            .AddScoped<IPropertyRiskService, PropertyRiskService>()
            .AddScoped<ICountryService, CountryService>()
            .AddScoped<IVisitorService, VisitorService>()
            .AddScoped<IPropertyRuleService, PropertyRuleService>()
            .AddScoped<IBulkMembershipService, BulkMembershipService>()
            .AddScoped<IMembershipService, MembershipService>()
            .AddScoped<IReportService, ReportService>()
            .AddScoped<ISystemMaintenanceService, SystemMaintenanceService>()
            .AddSingleton<IKioskTimerService, KioskTimerService>()
            .AddSingleton<IDateTimeProvider, DateTimeProvider>()
            .AddScoped<ILocationsOfInterestService, LocationsOfInterestService>()
            .AddScoped<IMonitoredPropertiesService, MonitoredPropertiesService>()
            .AddScoped<IMonitorService, MonitorService>()
            .AddScoped<IAccountSetupFlowService, AccountSetupFlowService>()
            .AddScoped<IClaimablePropertyService, ClaimablePropertyService>()
            .AddScoped<IPropertyTeamService, PropertyTeamService>()
            .AddScoped<IMovementsService, MovementsService>()
            .AddScoped<ISubscriptionService, SubscriptionService>()
            .AddScoped<ICompanyDocumentsService, CompanyDocumentsService>()
            .AddScoped<IOsiDashboardService, OsiDashboardService>()
            .AddScoped<IAuthenticationService, AuthenticationService>()
            .AddScoped<ILinzService, LinzService>()
            .AddScoped<ILocationService, LocationService>()
            .AddScoped<ISuggestedPropertyService, SuggestedPropertyService>()
            .AddScoped<ITeamService, TeamService>()
            .AddScoped<IPreCompanyService, PreCompanyService>()
            .AddScoped<IPropertySettingsService, PropertySettingsService>()
            .AddScoped<ITeamLocatorService, TeamLocatorService>()
            .AddScoped<IOsiConnectionTracingService, OsiConnectionTracingService>()
            .AddScoped<IKioskSettingsService, KioskSettingsService>()
            .AddScoped<IRisksService, RisksService>()
            .AddScoped<ICompanyDashboardService, CompanyDashboardService>()
            .AddScoped<IPropertyGroupService, PropertyGroupService>()
            .AddScoped<IPropertyRiskReportService, PropertyRiskReportService>()
            .AddScoped<IIncidentService, IncidentService>()
            .AddScoped<IVisitedPropertiesService, VisitedPropertiesService>()
            .AddScoped<IMovementPropertyLocationCacheService, MovementPropertyLocationCacheService>()
            .AddScoped<IAnalyticsService, AnalyticsService>()
            .AddScoped<IDashboardService, DashboardService>()
            .AddScoped<IBiosecurityOptSetup, BiosecurityOptSetup>()
            .AddScoped<ISsoResponseParserService, SsoResponseParserService>()
            .AddScoped<ITaskTemplatesService, TaskTemplatesService>()
            .AddScoped<ITrialService, TrialService>()
            .AddScoped<IAutoCheckoutWithEtdConfigService, AutoCheckoutWithEtdConfigService>()
            .AddSingleton<IRegistrationState, RegistrationState>()
            .AddSingleton<ITrialRegistrationState, TrialRegistrationState>();
    }

    /// <summary>
    /// MapBoxMapFactory is the implementation registered for IMapFactory, and each scope gets its
    /// own instance.
    /// </summary>
    internal static IServiceCollection AddFactories(this IServiceCollection services)
    {
        return services
            .AddScoped<IMapFactory, MapBoxMapFactory>();
    }

    /// <summary>
    /// Both utilities are scoped, so no instance of either is shared across scopes.
    /// </summary>
    internal static IServiceCollection AddCommonUtils(this IServiceCollection services)
    {
        return services
            .AddScoped<IPasswordValidator, PasswordValidator>()
            .AddScoped<INavigationHelper, NavigationHelper>();
    }

    /// <summary>
    /// The SDK key is read from configuration under "ConfigCatKey"; GetValue returns null when that
    /// key is missing.
    /// </summary>
    internal static IServiceCollection AddFeatureFlags(this IServiceCollection services, IConfiguration configuration)
    {
        // The client is created at once, during registration, and that same instance is registered
        // below, so every resolution of IConfigCatClient shares it and its cached flag values.
        var client = ConfigCatClient.Get(configuration.GetValue<string>("ConfigCatKey"), options =>
        {
            // The client downloads its configuration through a plain HttpClientHandler.
            options.HttpClientHandler = new HttpClientHandler();
            // AutoPoll refreshes the flag configuration in the background every five minutes, so
            // after the first fetch a changed flag reaches the app within about that interval.
            options.PollingMode = PollingModes.AutoPoll(TimeSpan.FromMinutes(5));
        });
        services.AddSingleton<IConfigCatClient>(client);
        // The flag service is scoped and depends on the singleton client, which is a permitted
        // dependency direction.
        services.AddScoped<IFeatureFlagService, ConfigCatFeatureFlagService>();
        return services;
    }
}
