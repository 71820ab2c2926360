/*
 * Fetches per-company dashboard statistics from the API and reshapes daily question-answer counts
 * into graph series. Each fetch method uses the logged-in user's active company when no id is
 * passed. It then calls a Get route, passes the result to the error service and returns its
 * content. GetFormattedDailyQuestionsCount feeds the private question fetch into
 * ConvertDataPointsToDictionaryForGraphs. For each day, that method first pads existing series
 * with zeroes and then appends the day's answer counts. This builds a tag → answer → points map,
 * which becomes DataGroup and DataSeries objects.
 */
using Blazored.LocalStorage;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Components.Attributes;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor;
using Portable.Dtos.OsiCompanies;
using System.Net.Http.Json;

namespace Brirobex.WebBlazor.Client.Services;

public class OsiDashboardService : IOsiDashboardService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    private readonly IUserService _userService;

    public OsiDashboardService(IHttpService httpService, IErrorService errorService, IUserService userService)
    {
        this._httpService = httpService;
        this._errorService = errorService;
        this._userService = userService;
    }

    /// <summary>
    /// A null companyId is replaced by the logged-in user's ActiveCompanyId before the URL is
    /// built. The three fetch methods below repeat the same fallback.
    /// </summary>
    public async Task<List<MonitoredVisitsForDateDto>> GetDailyCheckInCounts(long? companyId)
    {
        if (companyId == null)
        {
            var userDto = await _userService.GetLoggedInUserAsync(false);
            companyId = userDto.ActiveCompanyId;
        }
        var apiResult = await _httpService.Get<List<MonitoredVisitsForDateDto>>($"Movements/{companyId}/DailyCheckInCounts", true);
        _errorService.HandleAnyErrors(apiResult);
        return apiResult.Content;
    }

    public async Task<List<ConnectionCountsForDateDto>> GetDailyConnectionCounts(long? companyId)
    {
        if (companyId == null)
        {
            var userDto = await _userService.GetLoggedInUserAsync(false);
            companyId = userDto.ActiveCompanyId;
        }
        var apiResult = await _httpService.Get<List<ConnectionCountsForDateDto>>($"Movements/{companyId}/DailyCounts", true);
        _errorService.HandleAnyErrors(apiResult);
        return apiResult.Content;
    }

    private async Task<List<MovementQuestionCountsForDateDto>> GetDailyQuestionCounts(long? companyId)
    {
        if (companyId == null)
        {
            var userDto = await _userService.GetLoggedInUserAsync(false);
            companyId = userDto.ActiveCompanyId;
        }
        var apiResult = await _httpService.Get<List<MovementQuestionCountsForDateDto>>($"Movements/{companyId}/DailyQuestionCounts", true);
        _errorService.HandleAnyErrors(apiResult);
        return apiResult.Content;
    }

    public async Task<List<PropertyCountsForDateDto>> GetMonitoredPropertiesCountSnapshots(long? companyId)
    {
        if (companyId == null)
        {
            var userDto = await _userService.GetLoggedInUserAsync(false);
            companyId = userDto.ActiveCompanyId;
        }
        // Unlike the Movements routes above, property count snapshots come from the osicompanies
        // route.
        var apiResult = await _httpService.Get<List<PropertyCountsForDateDto>>($"osicompanies/{companyId}/properties/counts", true);
        _errorService.HandleAnyErrors(apiResult);
        return apiResult.Content;
    }

    public async Task<RecordedMovementsGraphData> GetFormattedDailyQuestionsCount(long? companyId)
    {
        var rawData = await GetDailyQuestionCounts(companyId);
        // With no data, the graph still gets one Total point (zero at the current local time) and
        // an empty Questions list.
        if (rawData == null)
            return new RecordedMovementsGraphData
            {
                Total = new List<DataPoint>
                {
                    new DataPoint(DateTime.Now, 0)
                },
                Questions = new List<DataGroup>()
            };

        // The Total series has one point per day carrying that day's MovementReportCount. The
        // query is lazy and is materialised by ToList in the returned object.
        var formattedDataPoints = rawData.Select(d => new DataPoint(d.Date, d.MovementReportCount));
        var cleanedUpData = ConvertDataPointsToDictionaryForGraphs(rawData);

        // Each question tag becomes a DataGroup and each of its answers a DataSeries with the
        // points built so far. For example, {"A": {"Yes": [...], "No": [...]}} gives group A with
        // series Yes and No.
        var questions = cleanedUpData.Select(dataGroups => new DataGroup(dataGroups.Key, dataGroups.Value.Select(dataSeries => new DataSeries(dataSeries.Key, dataSeries.Value)).ToList())).ToList();
        return new RecordedMovementsGraphData { Total = formattedDataPoints.ToList(), Questions = questions };
    }

    /// <summary>
    /// Builds a map of tag → answer text → dated points. Example: day 1 has tag A with Yes 3 and No
    /// 1, and day 2 has no tag A. After day 1, A holds Yes [(d1,3)] and No [(d1,1)]. On day 2 the
    /// zero-fill appends (d2,0) to both. Null days are skipped.
    /// </summary>
    private static Dictionary<string, Dictionary<string, List<DataPoint>>> ConvertDataPointsToDictionaryForGraphs(List<MovementQuestionCountsForDateDto> raw)
    {
        var graphs = new Dictionary<string, Dictionary<string, List<DataPoint>>>();
        foreach (var dataPoint in raw)
        {
            if (dataPoint == null)
                continue;

            // Defaulting null Questions on the DTO itself lets both helpers enumerate it. This
            // alters the object held in the caller's list.
            dataPoint.Questions ??= new List<QuestionDto>();
            AddMissingQuestionZeroes(graphs, dataPoint);
            PutDataPointFormIntoDictionary(dataPoint, graphs);
        }
        return graphs;
    }

    /// <summary>
    /// Skips null questions, questions without answers and questions with an empty tag. Tags are
    /// matched case-sensitively because the dictionaries use the default string comparer.
    /// </summary>
    private static void PutDataPointFormIntoDictionary(MovementQuestionCountsForDateDto dataPoint, Dictionary<string, Dictionary<string, List<DataPoint>>> graphs)
    {
        foreach (var dataPointQuestion in dataPoint.Questions)
        {
            if (dataPointQuestion == null)
                continue;
            if (dataPointQuestion.Answers == null)
                continue;
            if (String.IsNullOrEmpty(dataPointQuestion.Tag))
                continue;

            if (!graphs.ContainsKey(dataPointQuestion.Tag))
            {
                graphs[dataPointQuestion.Tag] = new Dictionary<string, List<DataPoint>>();
            }

            var graph = graphs[dataPointQuestion.Tag];
            PutDataPointAnswersIntoDictionary(dataPoint, dataPointQuestion, graph);
        }
    }

    /// <summary>
    /// Appends one point per non-empty answer text, dated with the day's date. An answer first seen
    /// on a later day starts its series there, with no entries for earlier days.
    /// </summary>
    private static void PutDataPointAnswersIntoDictionary(MovementQuestionCountsForDateDto dataPoint, QuestionDto dataPointQuestion, Dictionary<string, List<DataPoint>> graph)
    {
        foreach (var dataPointAnswer in dataPointQuestion.Answers)
        {
            if (dataPointAnswer == null)
                continue;
            if (String.IsNullOrEmpty(dataPointAnswer.Answer))
                continue;
            if (!graph.ContainsKey(dataPointAnswer.Answer))
            {
                graph[dataPointAnswer.Answer] = new List<DataPoint>();
            }

            graph[dataPointAnswer.Answer].Add(new DataPoint(dataPoint.Date, dataPointAnswer.Count));
        }
    }

    /// <summary>
    /// Zero-fills only questions that are absent from the day altogether. If tag A is present but
    /// lacks answer No, the No series gets no point for that day.
    /// </summary>
    private static void AddMissingQuestionZeroes(Dictionary<string, Dictionary<string, List<DataPoint>>> graphs, MovementQuestionCountsForDateDto dataPoint)
    {
        foreach (var (question, graph) in graphs)
        {
            // q?.Tag makes null question entries count as non-matching instead of throwing.
            if (dataPoint.Questions.All(q => q?.Tag != question))
            {
                foreach (var (_, listDataPoints) in graph)
                {
                    listDataPoints.Add(new DataPoint(dataPoint.Date, 0));
                }
            }
        }
    }
}
