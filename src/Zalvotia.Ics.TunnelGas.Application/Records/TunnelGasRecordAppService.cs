/*
 * Serves read-only queries over tunnel gas records: paged lists filtered by area and time range, a
 * live snapshot per node read from a distributed cache, and per-node curves for the current day.
 * Paged list results get area and node names from the full area and node lists, loaded once per
 * page. The snapshot gives a placeholder DTO with only identity fields for any node that has no
 * cache entry. Curves group today's readings into ten-minute steps and keep the maximum reading of
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.TunnelGas.Clients;
using Zalvotia.Ics.TunnelGas.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Caching;

namespace Zalvotia.Ics.TunnelGas.Records;

public class TunnelGasRecordAppService : ReadOnlyAppService<TunnelGasRecord, TunnelGasRecordDto, Guid, TunnelGasRecordRequestDto>, ITunnelGasRecordAppService
{
    private readonly ITunnelGasRecordRepository _repository;
    private readonly ITunnelGasAreaRepository _areaRepository;
    private readonly ITunnelGasAreaNodeRepository _nodeRepository;
    private readonly ITunnelGasNodeTypeRepository _nodeTypeRepository;
    private readonly IDistributedCache<TunnelGasRecord, Guid> _recordCache;

    /// <summary>
    /// Single-item reads and list reads are both checked against this one permission policy name.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "TunnelGas.TunnelGasRecord";
    protected override string GetListPolicyName { get; set; } = "TunnelGas.TunnelGasRecord";

    public TunnelGasRecordAppService(
        ITunnelGasRecordRepository repository,
        ITunnelGasAreaRepository areaRepository,
        ITunnelGasAreaNodeRepository nodeRepository,
        ITunnelGasNodeTypeRepository nodeTypeRepository,
        IDistributedCache<TunnelGasRecord, Guid> recordCache
    ) : base(repository)
    {
        _repository = repository;
        _areaRepository = areaRepository;
        _nodeRepository = nodeRepository;
        _nodeTypeRepository = nodeTypeRepository;
        _recordCache = recordCache;
    }

    /// <summary>
    /// Each filter applies only when its value is set, and both time bounds are inclusive: a
    /// StartTime of 08:00 and an EndTime of 09:00 keep a reading taken at exactly 09:00.
    /// </summary>
    protected override async Task<IQueryable<TunnelGasRecord>> CreateFilteredQueryAsync(TunnelGasRecordRequestDto input)
    {
        var queryable = await base.CreateFilteredQueryAsync(input);
        return queryable
            .WhereIf(input.AreaId.HasValue, x => x.AreaId == input.AreaId)
            .WhereIf(input.StartTime.HasValue, x => x.RecordTime >= input.StartTime)
            .WhereIf(input.EndTime.HasValue, x => x.RecordTime <= input.EndTime);
    }

    protected override async Task<List<TunnelGasRecordDto>> MapToGetListOutputDtosAsync(List<TunnelGasRecord> entities)
    {
        var dtos = await base.MapToGetListOutputDtosAsync(entities);

        // Every area and node is loaded, not just those referenced by the page, so a page costs
        // two full list reads whatever its size.
        var areas = await _areaRepository.GetListAsync();
        var nodes = await _nodeRepository.GetListAsync();

        return dtos.Select(dto =>
        {
            var area = areas.FirstOrDefault(x => x.Id == dto.AreaId);
            // A DTO whose area or node is not found keeps whatever name the base mapping gave it.
            if (area != null)
            {
                dto.AreaName = area.Name;
            }

            var node = nodes.FirstOrDefault(x => x.Id == dto.NodeId);
            if (node != null)
            {
                dto.NodeName = node.Name;
            }
            return dto;
        }).ToList();
    }

    /// <summary>
    /// Get current value list from cache (monitor)
    /// </summary>
    public virtual async Task<ListResultDto<TunnelGasRecordDto>> GetCurrentListAsync()
    {
        var nodes = await _nodeRepository.GetListAsync();
        var dtos = new List<TunnelGasRecordDto>();

        foreach (var node in nodes)
        {
            // The cache is keyed by node Id, so it holds at most one record per node.
            var record = await _recordCache.GetAsync(node.Id);
            
            // On a cache miss the placeholder carries only area, node, device and node fields, so
            // its reading fields keep their defaults.
            var dto = record != null 
                ? ObjectMapper.Map<TunnelGasRecord, TunnelGasRecordDto>(record)
                : new TunnelGasRecordDto
                {
                    AreaId = node.AreaId,
                    NodeId = node.Id,
                    DeviceNo = node.DeviceNo,
                    Node = node.Node
                };
            
            dtos.Add(dto);
        }

        return new ListResultDto<TunnelGasRecordDto>(dtos);
    }

    /// <summary>
    /// Get report data for curves
    /// </summary>
    public virtual async Task<List<TunnelGasRecordReportDto>> GetReportListAsync(Guid areaId)
    {
        // The window runs from midnight today to midnight tomorrow, both taken from the server
        // clock.
        var startTime = DateTime.Today;
        var endTime = startTime.AddDays(1);

        var nodes = await _nodeRepository.GetListAsync(x => x.AreaId == areaId);
        var nodeTypes = await _nodeTypeRepository.GetListAsync();

        var res = nodes.Select(item => {
            var r = new TunnelGasRecordReportDto
            {
                NodeId = item.Id,
                NodeName = item.Name
            };

            // A node whose type is not found keeps default thresholds.
            var nodeType = nodeTypes.FirstOrDefault(x => x.Id == item.TypeId);
            if (nodeType != null)
            {
                r.MinValue = nodeType.MinValue;
                r.MaxValue1 = nodeType.MaxValue1;
                r.MaxValue2 = nodeType.MaxValue2;
            }

            return r;
        }).ToList();
        foreach (var rItem in res)
        {
            // This runs one query per node in the area and loads all of that node's readings since
            // midnight, ordered by time.
            var queryable = (await _repository.GetQueryableAsync()).Where(x => x.NodeId == rItem.NodeId && x.RecordTime >= DateTime.Today).OrderBy(x => x.RecordTime);
            var listData = await _repository.AsyncExecuter.ToListAsync(queryable);
            rItem.Data = new List<TunnelGasRecordReportItemDto>();
            DateTime currentTime = startTime;
            var interval = TimeSpan.FromMinutes(10);
            // Because the test is inclusive, both 00:00 and 24:00 get a point, which makes 145
            // points for one day.
            while (currentTime <= endTime)
            {
                // Each step covers readings after its start, up to and including the next step's
                // start. For example, a reading at 00:10 counts toward the 00:00 point, and a
                // reading at exactly 00:00 falls in no step.
                var data = listData.Where(x => x.RecordTime > currentTime && x.RecordTime <= currentTime.Add(interval));
                // Each point holds the maximum of the readings inside its own step: after the
                // step's start, up to the next step's start; a step with no reading is 0.
                double currentValue = data.Count() > 0 ? data.Max(x => x.Value) : 0;
                rItem.Data.Add(new TunnelGasRecordReportItemDto
                {
                    Time = currentTime,
                    Value = currentValue
                });
                // This adds 600 seconds, so each pass advances by exactly one interval.
                currentTime = currentTime.AddSeconds(interval.TotalSeconds);
            }
        }
        return res;
    }
}
