/*
 * Serves create, read, update, delete and paged listing of tunnel gas node types through ABP's
 * CrudAppService, which maps entities to DTOs and checks a permission policy before each
 * operation. Create and update share one input DTO. GetAllListAsync reuses the base list policy
 * check and mapping over the same repository.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.TunnelGas.Clients;
using Zalvotia.Ics.TunnelGas.Clients.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.TunnelGas.Clients
{
    public class TunnelGasNodeTypeAppService :
        CrudAppService<
            TunnelGasNodeType,
            TunnelGasNodeTypeDto,
            Guid,
            PagedAndSortedResultRequestDto,
            CreateUpdateTunnelGasNodeTypeDto,
            CreateUpdateTunnelGasNodeTypeDto>,
        ITunnelGasNodeTypeAppService
    {
        /// <summary>
        /// Same instance passed to the base constructor, kept as the typed interface so
        /// GetAllListAsync can call its unpaged GetListAsync.
        /// </summary>
        private readonly ITunnelGasNodeTypeRepository _repository;

        /// <summary>
        /// Get and list share one policy, so anyone allowed to list can also fetch a single item.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "TunnelGas.TunnelGasNodeType";
        protected override string GetListPolicyName { get; set; } = "TunnelGas.TunnelGasNodeType";
        protected override string CreatePolicyName { get; set; } = "TunnelGas.TunnelGasNodeType.Create";
        protected override string UpdatePolicyName { get; set; } = "TunnelGas.TunnelGasNodeType.Update";
        protected override string DeletePolicyName { get; set; } = "TunnelGas.TunnelGasNodeType.Delete";

        public TunnelGasNodeTypeAppService(ITunnelGasNodeTypeRepository repository)
            : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns every row in a single call, with no paging or sorting, so the result grows with
        /// the table. It checks the list policy, as GetListAsync does.
        /// </summary>
        public async Task<ListResultDto<TunnelGasNodeTypeDto>> GetAllListAsync()
        {
            await CheckGetListPolicyAsync();
            // Runs only after the policy check, so a caller who fails it causes no database read.
            var entities = await _repository.GetListAsync();
            return new ListResultDto<TunnelGasNodeTypeDto>(
                await MapToGetListOutputDtosAsync(entities));
        }
    }
}
