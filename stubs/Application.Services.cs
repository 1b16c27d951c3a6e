// Stand-in for ABP's application services (Volo.Abp.Ddd.Application).
using System.Linq.Dynamic.Core;
using Volo.Abp.Authorization;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application.Services;

public interface IApplicationService;

public interface IReadOnlyAppService<TEntityDto, in TKey, in TGetListInput> : IApplicationService
{
    Task<TEntityDto> GetAsync(TKey id);
    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput> : IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
{
    Task<TEntityDto> CreateAsync(TCreateInput input);
    Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);
    Task DeleteAsync(TKey id);
}

public abstract class ApplicationService : IApplicationService, ITransientDependency
{
    // Volo.Abp.Core injects no properties: ReadOnlyAppService hands on the provider of its repository.
    protected virtual IServiceProvider ServiceProvider => null;
    protected IObjectMapper ObjectMapper => ServiceProvider.GetRequiredService<IObjectMapper>();
    protected Type LocalizationResource { get; set; }
    /// <summary>
    /// This is ignored here and ObjectMapper always resolves the default IObjectMapper; ABP
    /// resolves the mapper registered for this context type when it is set.
    /// </summary>
    protected Type ObjectMapperContext { get; set; }

    protected async Task CheckPolicyAsync(string policyName)
    {
        if (policyName != null && !await ServiceProvider.GetRequiredService<IPermissionChecker>().IsGrantedAsync(policyName))
        {
            throw new AbpAuthorizationException(policyName);
        }
    }
}

public abstract class ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(IRepository<TEntity, TKey> repository)
    : ApplicationService, IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
    where TEntity : class, IEntity<TKey> where TGetListInput : PagedAndSortedResultRequestDto
{
    protected override IServiceProvider ServiceProvider => ((IServiceProviderAccessor)repository).ServiceProvider;
    protected IRepository<TEntity, TKey> Repository => repository;
    protected IAsyncQueryableExecuter AsyncExecuter => repository.AsyncExecuter;
    protected virtual string GetPolicyName { get; set; }
    protected virtual string GetListPolicyName { get; set; }
    protected Task CheckGetPolicyAsync() => CheckPolicyAsync(GetPolicyName);
    protected Task CheckGetListPolicyAsync() => CheckPolicyAsync(GetListPolicyName);

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        await CheckGetPolicyAsync();
        return await MapToGetOutputDtoAsync(await repository.GetAsync(id));
    }

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        await CheckGetListPolicyAsync();
        var query = await CreateFilteredQueryAsync(input);
        var totalCount = await AsyncExecuter.CountAsync(query);
        query = string.IsNullOrWhiteSpace(input.Sorting) ? query.OrderBy(e => e.Id) : query.OrderBy(input.Sorting);
        var entities = await AsyncExecuter.ToListAsync(query.Skip(input.SkipCount).Take(input.MaxResultCount));
        return new PagedResultDto<TEntityDto>(totalCount, await MapToGetListOutputDtosAsync(entities));
    }

    protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => repository.GetQueryableAsync();
    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity) => Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));

    // One entity at a time, so an override of MapToGetOutputDtoAsync reaches lists too.
    protected virtual async Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities)
    {
        var dtos = new List<TEntityDto>();
        foreach (var entity in entities)
        {
            // ABP instead maps each list item through MapToGetListOutputDtoAsync, which an
            // override of MapToGetOutputDtoAsync alone does not change.
            dtos.Add(await MapToGetOutputDtoAsync(entity));
        }
        return dtos;
    }
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity, TKey> repository)
    : ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(repository), ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntity : class, IEntity<TKey> where TGetListInput : PagedAndSortedResultRequestDto
{
    protected virtual string CreatePolicyName { get; set; }
    protected virtual string UpdatePolicyName { get; set; }
    protected virtual string DeletePolicyName { get; set; }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        await CheckPolicyAsync(CreatePolicyName);
        return await MapToGetOutputDtoAsync(await Repository.InsertAsync(ObjectMapper.Map<TCreateInput, TEntity>(input)));
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        await CheckPolicyAsync(UpdatePolicyName);
        var entity = ObjectMapper.Map(input, await Repository.GetAsync(id));
        return await MapToGetOutputDtoAsync(await Repository.UpdateAsync(entity));
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        await CheckPolicyAsync(DeletePolicyName);
        await Repository.DeleteAsync(id);
    }
}
