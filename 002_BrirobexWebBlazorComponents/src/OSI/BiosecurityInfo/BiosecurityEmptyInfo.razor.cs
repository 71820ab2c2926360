/*
 * Supplies fixed, localized text for the biosecurity empty-state component: three metric entries,
 * two introductory paragraphs, two audience-specific feature lists and two get-involved sentences.
 * Every value is a Resource property read by field initializers, so each instance captures the
 * strings when it is constructed and later resource changes do not reach it.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.OSI.BiosecurityInfo;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.OSI.BiosecurityInfo;

public partial class BiosecurityEmptyInfo : ComponentBase
{
    /// <summary>
    /// Each entry pairs a metric string with the sentence that explains it, so both values must be
    /// set together.
    /// </summary>
    private List<OsiMetricsModel> _osiMetricsModels =
    [
        new OsiMetricsModel
        {
            MetricText = Resource.OsiMovementsRecordedMetric,
            SupportingText = Resource.TotalMovementsRecordedInTheLastTwelveMonths,
        },
        new OsiMetricsModel
        {
            MetricText = Resource.OsiKiwifruitGrowersMetric,
            SupportingText = Resource.OfKiwifruitGrowersInNZUseBrirobex,
        },
        new OsiMetricsModel
        {
            MetricText = Resource.OsiPropertiesRecordingMovementsMetric,
            SupportingText = Resource.PropertiesRecordingMovements,
        }
    ];
    
    /// <summary>
    /// Holds two introductory sentences, kept in list order.
    /// </summary>
    private List<string> _osiParagraphs =
    [
        Resource.BrirobexIntelligenceIsTheBiosecurityPlatformSentence,
        
        Resource.WeWorkTogetherWithIndustryBodiesSentence
    ];
    
    /// <summary>
    /// Features listed for farmers and growers, held separately from the industry-body list below.
    /// </summary>
    private List<string> _osiFeaturesFarmersAndGrowers =
    [
        Resource.BrirobexMappingCheckInAndBiosecurityFeaturesForFree,
        
        Resource.ReportOfBiosecurityMovementsForAudits
    ];
    
    private List<string> _osiFeaturesYourIndustryBody =
    [

        Resource.TheRecordedMovementsFromFarmersAndGrowersSentence,
        
        Resource.AbilityToTrackTheMovementsSentence
    ];
    
    /// <summary>
    /// Holds two contact sentences offering separate routes to get involved.
    /// </summary>
    private List<string> _osiGetInvolvedCtaItems =
    [
        Resource.ContactYourIndustryBodyDirectlySentence,
        Resource.OrGetInTouchWithUsDirectlySentence
    ];

}
