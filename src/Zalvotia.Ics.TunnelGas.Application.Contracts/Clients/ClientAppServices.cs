/*
 * Declares the application-service contracts for areas, node types and area nodes, each a CRUD
 * service over Guid keys with an extra unpaged GetAllListAsync. Areas and node types use one DTO
 * for both create and update. Area nodes split create from update, and their list request and
 * GetAllListAsync are both scoped to one area.
 */
using Zalvotia.Ics.TunnelGas.Clients.Dtos;

namespace Zalvotia.Ics.TunnelGas.Clients;

public interface ITunnelGasAreaAppService : ICrudAppService<TunnelGasAreaDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateTunnelGasAreaDto, CreateUpdateTunnelGasAreaDto>
{
    Task<ListResultDto<TunnelGasAreaDto>> GetAllListAsync();
}

public interface ITunnelGasNodeTypeAppService : ICrudAppService<TunnelGasNodeTypeDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateTunnelGasNodeTypeDto, CreateUpdateTunnelGasNodeTypeDto>
{
    Task<ListResultDto<TunnelGasNodeTypeDto>> GetAllListAsync();
}

public interface ITunnelGasAreaNodeAppService : ICrudAppService<TunnelGasAreaNodeDto, Guid, TunnelGasAreaNodeRequestDto, CreateTunnelGasAreaNodeDto, UpdateTunnelGasAreaNodeDto>
{
    Task<ListResultDto<TunnelGasAreaNodeDto>> GetAllListAsync(Guid areaId);
}
