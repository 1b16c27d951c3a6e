/*
 * Exposes create, read, update and delete operations for tunnel gas areas through the area
 * repository, guarding each operation with the permission names set below, and adds a listing
 * without paging.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.TunnelGas.Clients.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.TunnelGas.Clients;

public class TunnelGasAreaAppService : CrudAppService<
        TunnelGasArea,
        TunnelGasAreaDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreateUpdateTunnelGasAreaDto,
        CreateUpdateTunnelGasAreaDto>, ITunnelGasAreaAppService
{
    private readonly ITunnelGasAreaRepository _repository;
    /// <summary>
    /// A single get and the paged list share the base permission, while create, update and delete
    /// each need their own.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "TunnelGas.TunnelGasArea";
    protected override string GetListPolicyName { get; set; } = "TunnelGas.TunnelGasArea";
    protected override string CreatePolicyName { get; set; } = "TunnelGas.TunnelGasArea.Create";
    protected override string UpdatePolicyName { get; set; } = "TunnelGas.TunnelGasArea.Update";
    protected override string DeletePolicyName { get; set; } = "TunnelGas.TunnelGasArea.Delete";
    public TunnelGasAreaAppService(ITunnelGasAreaRepository repository) : base(repository)
    {
        _repository = repository;
    }


    /// <summary>
    /// Returns every area in one list, with no paging or sorting, but checks the paged list's
    /// permission before reading the repository.
    /// </summary>
    public virtual async Task<ListResultDto<TunnelGasAreaDto>> GetAllListAsync()
    {
        await CheckGetListPolicyAsync();

        List<TunnelGasArea> entities = await _repository.GetListAsync();
        return new ListResultDto<TunnelGasAreaDto>(await MapToGetListOutputDtosAsync(entities));
    }
}
