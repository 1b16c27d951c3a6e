/*
 * Serves tunnel gas area nodes through the standard CRUD pipeline, limits lists to one area and
 * adds the node type's name to output. Paged lists go through the filtered-query override, which
 * keeps only nodes of the requested area before paging and sorting. GetAllListAsync applies the
 * same area filter without paging. Mapping an entity to its output DTO looks up the node type by
 * TypeId and copies its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.TunnelGas.Clients.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.TunnelGas.Clients;

public class TunnelGasAreaNodeAppService : CrudAppService<
        TunnelGasAreaNode,
        TunnelGasAreaNodeDto,
        Guid,
        TunnelGasAreaNodeRequestDto,
        CreateTunnelGasAreaNodeDto,
        UpdateTunnelGasAreaNodeDto>, ITunnelGasAreaNodeAppService
{
    private readonly ITunnelGasAreaNodeRepository _repository;
    private readonly ITunnelGasNodeTypeRepository _nodeTypeRepository;
    protected override string GetPolicyName { get; set; } = "TunnelGas.TunnelGasAreaNode";
    protected override string GetListPolicyName { get; set; } = "TunnelGas.TunnelGasAreaNode";
    protected override string CreatePolicyName { get; set; } = "TunnelGas.TunnelGasAreaNode.Create";
    protected override string UpdatePolicyName { get; set; } = "TunnelGas.TunnelGasAreaNode.Update";
    protected override string DeletePolicyName { get; set; } = "TunnelGas.TunnelGasAreaNode.Delete";
    public TunnelGasAreaNodeAppService(ITunnelGasAreaNodeRepository repository, ITunnelGasNodeTypeRepository nodeTypeRepository) : base(repository)
    {
        _repository = repository;
        _nodeTypeRepository = nodeTypeRepository;
    }

    protected async override Task<IQueryable<TunnelGasAreaNode>> CreateFilteredQueryAsync(TunnelGasAreaNodeRequestDto input)
    {
        // The area condition is added to the base query, so the total count and the page both
        // cover only that area's nodes.
        return (await base.CreateFilteredQueryAsync(input)).Where(x => x.AreaId == input.AreaId);
    }

    public virtual async Task<ListResultDto<TunnelGasAreaNodeDto>> GetAllListAsync(Guid areaId)
    {
        await CheckGetListPolicyAsync();

        // The filter is built into the query before it runs, so the store returns only this area's
        // nodes instead of every node.
        IQueryable<TunnelGasAreaNode> queryable = (await _repository.GetQueryableAsync()).Where(x => x.AreaId == areaId);
        var entities = await _repository.AsyncExecuter.ToListAsync(queryable);
        return new ListResultDto<TunnelGasAreaNodeDto>(await MapToGetListOutputDtosAsync(entities));
    }

    protected override async Task<TunnelGasAreaNodeDto> MapToGetOutputDtoAsync(TunnelGasAreaNode entity)
    {
        var dto = await base.MapToGetOutputDtoAsync(entity);

        // This costs one lookup per mapped node. If no type matches, TypeName keeps the value set
        // by the base mapping.
        var type = await _nodeTypeRepository.FindAsync(x => x.Id == dto.TypeId);
        if (type != null)
        {
            dto.TypeName = type.Name;
        }

        return dto;
    }
}
