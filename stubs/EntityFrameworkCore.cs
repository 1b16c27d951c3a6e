// Stand-in for ABP's EF Core integration (Volo.Abp.EntityFrameworkCore): filters soft-deleted and other tenants' rows;
// each write saves in a transaction, publishes the entity events and ETOs, and rolls back when a handler throws.
using AutoMapper;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus;

namespace Volo.Abp.EntityFrameworkCore;

public class AbpEntityFrameworkCoreModule : AbpModule;

public class AbpDbContextOptions
{
    internal Action<DbContextOptionsBuilder> Configurer { get; private set; }
    public void Configure(Action<DbContextOptionsBuilder> configurer) => Configurer = configurer;
}

public static class AbpEfCoreServiceCollectionExtensions
{
    public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services) where TDbContext : AbpDbContext<TDbContext> =>
        services.AddDbContext<TDbContext>((provider, builder) => provider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Configurer(builder));
}

public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options, IServiceProvider serviceProvider)
    : DbContext(options) where TDbContext : DbContext
{
    public IServiceProvider ServiceProvider => serviceProvider;
    private T Get<T>() => ServiceProvider.GetRequiredService<T>();

    public IQueryable<TEntity> Filter<TEntity>(IQueryable<TEntity> query)
    {
        var tenantId = Get<ICurrentTenant>().Id;
        return query.WhereIf(query is IQueryable<ISoftDelete> && Get<IDataFilter>().IsEnabled<ISoftDelete>(), e => !((ISoftDelete)e).IsDeleted)
            .WhereIf(query is IQueryable<IMultiTenant> && Get<IDataFilter>().IsEnabled<IMultiTenant>(), e => ((IMultiTenant)e).TenantId == tenantId);
    }

    // Adds, updates or deletes (an ISoftDelete entity is only marked deleted).
    public async Task<TEntity> WriteAsync<TEntity>(TEntity entity, EntityState state) where TEntity : class
    {
        var kind = EntityState.Added - state; // 0 added, 1 modified, 2 deleted
        // Each write saves and commits on its own here. ABP's repositories leave saving and commit
        // to the surrounding unit of work, so several writes there succeed or fail together.
        await using var transaction = await Database.BeginTransactionAsync();
        try
        {
            if (entity is IMultiTenant multiTenant && kind == 0)
            {
                multiTenant.TenantId = Get<ICurrentTenant>().Id;
            }
            if (entity is ISoftDelete && kind == 2)
            {
                Entry(entity).Property(nameof(ISoftDelete.IsDeleted)).CurrentValue = true;
                state = EntityState.Modified;
            }
            Entry(entity).State = state;
            await SaveChangesAsync();
            Type[] local = [typeof(EntityCreatedEventData<>), typeof(EntityUpdatedEventData<>), typeof(EntityDeletedEventData<>)];
            await PublishAsync(typeof(ILocalEventHandler<>), local[kind].MakeGenericType(typeof(TEntity)), entity);
            var options = Get<IOptions<AbpDistributedEntityEventOptions>>().Value;
            if (options.AutoEventSelectors.Contains(typeof(TEntity)))
            {
                // An entity selected for events but lacking an ETO mapping throws here and rolls
                // the write back, whereas ABP publishes a generic EntityEto with the entity's type
                // and keys.
                var etoType = options.EtoMappings[typeof(TEntity)];
                Type[] distributed = [typeof(EntityCreatedEto<>), typeof(EntityUpdatedEto<>), typeof(EntityDeletedEto<>)];
                await PublishAsync(typeof(IDistributedEventHandler<>), distributed[kind].MakeGenericType(etoType), Get<IMapper>().Map(entity, typeof(TEntity), etoType));
            }
            await transaction.CommitAsync();
            return entity;
        }
        catch
        {
            ChangeTracker.Clear();
            throw;
        }
    }

    // Hands the event to the handlers of its type and of its base types.
    private async Task PublishAsync(Type handlerType, Type eventType, object entity)
    {
        var eventData = Activator.CreateInstance(eventType, entity);
        for (var type = eventType; type != typeof(object); type = type.BaseType)
        {
            var serviceType = handlerType.MakeGenericType(type);
            foreach (var handler in ServiceProvider.GetServices(serviceType))
            {
                await (Task)serviceType.GetMethod("HandleEventAsync").Invoke(handler, [eventData]);
            }
        }
    }
}
