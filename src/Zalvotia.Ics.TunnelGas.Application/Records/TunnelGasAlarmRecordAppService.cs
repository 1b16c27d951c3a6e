/*
 * Serves alarm records read-only through the ABP base class, filling in area and node names for
 * list results from their own repositories. It also counts alarms that are still open, and it
 * closes an alarm by writing the closure details and returning the updated record. Reading one
 * record and reading a list share a single permission name, while closing checks a separate
 * permission before it loads the record.
 */
using Zalvotia.Ics.TunnelGas.Clients;
using Zalvotia.Ics.TunnelGas.Records.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.TunnelGas.Records
{
    public class TunnelGasAlarmRecordAppService : ReadOnlyAppService<TunnelGasAlarmRecord, TunnelGasAlarmRecordDto, Guid, PagedAndSortedResultRequestDto>, ITunnelGasAlarmRecordAppService
    {
        /// <summary>
        /// Single reads and list reads are guarded by this same permission.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "TunnelGas.TunnelGasAlarmRecord";
        protected override string GetListPolicyName { get; set; } = "TunnelGas.TunnelGasAlarmRecord";
        private readonly ITunnelGasAlarmRecordRepository _repository;
        private readonly ITunnelGasAreaRepository _areaRepository;
        private readonly ITunnelGasAreaNodeRepository _nodeRepository;
        private readonly ITunnelGasNodeTypeRepository _nodeTypeRepository;

        public TunnelGasAlarmRecordAppService(ITunnelGasAlarmRecordRepository repository, ITunnelGasAreaRepository areaRepository, ITunnelGasAreaNodeRepository nodeRepository, ITunnelGasNodeTypeRepository nodeTypeRepository) : base(repository)
        {
            _repository = repository;
            _areaRepository = areaRepository;
            _nodeRepository = nodeRepository;
            _nodeTypeRepository = nodeTypeRepository;
        }

        /// <summary>
        /// Loads all areas and all nodes once for the page and matches each DTO to them by id in
        /// memory. A DTO whose id has no match keeps its name unset, because the mapping profile
        /// ignores these names.
        /// </summary>
        protected override async Task<List<TunnelGasAlarmRecordDto>> MapToGetListOutputDtosAsync(List<TunnelGasAlarmRecord> entities)
        {
            var dtos= await base.MapToGetListOutputDtosAsync(entities);

            var areas = await _areaRepository.GetListAsync();
            var nodes = await _nodeRepository.GetListAsync();
           return dtos.Select(dto =>
            {
                // area
                var area=areas.FirstOrDefault(x=>x.Id== dto.AreaId);
                if (area != null) 
                {
                    dto.AreaName = area.Name;
                }
                //node
                var node = nodes.FirstOrDefault(x => x.Id== dto.NodeId);
                if (node != null)
                {
                    dto.NodeName=node.Name;
                }

                return dto;
            }).ToList();
        }

        public async virtual Task<int> GetAlarmCountAsync()
        {
            // Counts only records whose IsClosed is false, across all areas and nodes, and runs
            // the count asynchronously through AsyncExecuter.
            var queryable= (await _repository.GetQueryableAsync()).Where(x=>x.IsClosed==false);
            return await AsyncExecuter.CountAsync(queryable);
        }

        public async virtual Task<TunnelGasAlarmRecordDto> CloseAsync(Guid id, CloseTunnelGasAlarmRecordDto input)
        {
            // The permission is checked first, so a caller without it fails before the record is
            // loaded. GetAsync then throws if the id does not exist.
            await CheckPolicyAsync("TunnelGas.TunnelGasAlarmRecord.Close");
            var alarm= await _repository.GetAsync(id);

            // Every closure field is copied from the input as given, including IsClosed itself. If
            // a caller passes false, the alarm stays open and is still counted by
            // GetAlarmCountAsync.
            alarm.IsClosed = input.IsClosed;
            alarm.CloseTime = input.CloseTime;
            alarm.CloserId = input.CloserId;
            alarm.CloserName = input.CloserName;
            alarm.ProblemReason = input.ProblemReason;
            alarm.TreatmentMethod = input.TreatmentMethod;
            alarm.ProcessingResults = input.ProcessingResults;

            alarm = await _repository.UpdateAsync(alarm);


            // This uses the single-item mapping, so AreaName and NodeName are not filled here,
            // unlike in list output.
            return await MapToGetOutputDtoAsync(alarm);
        }
    }
}
