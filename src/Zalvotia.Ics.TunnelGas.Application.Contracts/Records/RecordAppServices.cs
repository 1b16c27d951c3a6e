/*
 * Declares the read-only services for readings and alarms. Readings add a current list and a
 * report per area. Alarms add a count and a close operation that takes the handling fields and
 * returns the updated alarm.
 */
using Zalvotia.Ics.TunnelGas.Records.Dtos;

namespace Zalvotia.Ics.TunnelGas.Records;

public interface ITunnelGasRecordAppService : IReadOnlyAppService<TunnelGasRecordDto, Guid, TunnelGasRecordRequestDto>
{
    Task<ListResultDto<TunnelGasRecordDto>> GetCurrentListAsync();
    Task<List<TunnelGasRecordReportDto>> GetReportListAsync(Guid areaId);
}

public interface ITunnelGasAlarmRecordAppService : IReadOnlyAppService<TunnelGasAlarmRecordDto, Guid, PagedAndSortedResultRequestDto>
{
    Task<int> GetAlarmCountAsync();
    Task<TunnelGasAlarmRecordDto> CloseAsync(Guid id, CloseTunnelGasAlarmRecordDto input);
}
