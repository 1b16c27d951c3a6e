// Stand-in for ABP's entities and entity events (Volo.Abp.Ddd.Domain).
using Volo.Abp.Collections;

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity<TKey> { TKey Id { get; } }
    public abstract class Entity<TKey> : IEntity<TKey> { public TKey Id { get; set; } }
    /// <summary>
    /// Unlike ABP's AggregateRoot, this has no ExtraProperties or ConcurrencyStamp, so updates run
    /// without an optimistic concurrency check.
    /// </summary>
    public abstract class AggregateRoot<TKey> : Entity<TKey>;
    public class EntityNotFoundException(Type entityType, object id) : AbpException($"There is no {entityType.Name} with id {id}");
}

namespace Volo.Abp.Domain.Entities.Events
{
    public class EntityChangedEventData<TEntity>(TEntity entity) { public TEntity Entity { get; } = entity; }
    public class EntityCreatedEventData<TEntity>(TEntity entity) : EntityChangedEventData<TEntity>(entity);
    public class EntityUpdatedEventData<TEntity>(TEntity entity) : EntityChangedEventData<TEntity>(entity);
    public class EntityDeletedEventData<TEntity>(TEntity entity) : EntityChangedEventData<TEntity>(entity);
}

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    public class AbpDistributedEntityEventOptions
    {
        public TypeList AutoEventSelectors { get; } = new();
        public EtoMappingDictionary EtoMappings { get; } = new();
    }

    public class EtoMappingDictionary : Dictionary<Type, Type>
    {
        public void Add<TEntity, TEntityEto>() => this[typeof(TEntity)] = typeof(TEntityEto);
    }

    public class EntityEto<TEntityEto>(TEntityEto entity) { public TEntityEto Entity { get; } = entity; }
    public class EntityCreatedEto<TEntityEto>(TEntityEto entity) : EntityEto<TEntityEto>(entity);
    public class EntityUpdatedEto<TEntityEto>(TEntityEto entity) : EntityEto<TEntityEto>(entity);
    public class EntityDeletedEto<TEntityEto>(TEntityEto entity) : EntityEto<TEntityEto>(entity);
}
