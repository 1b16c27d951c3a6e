// Stand-in for ABP's data filters (Volo.Abp.Data) and the host's current tenant (Volo.Abp.MultiTenancy), per async flow.
namespace Volo.Abp.Data
{
    public interface IDataFilter
    {
        /// <summary>
        /// ABP's IDataFilter also has Enable&lt;TFilter&gt;; here a filter comes back on only when
        /// this scope is disposed.
        /// </summary>
        IDisposable Disable<TFilter>() where TFilter : class;
        bool IsEnabled<TFilter>() where TFilter : class;
    }

    public class DataFilter : IDataFilter, ISingletonDependency
    {
        private readonly AsyncLocal<Type[]> _disabled = new();
        public bool IsEnabled<TFilter>() where TFilter : class => !(_disabled.Value ?? []).Contains(typeof(TFilter));

        public IDisposable Disable<TFilter>() where TFilter : class
        {
            var before = _disabled.Value ?? [];
            _disabled.Value = [.. before, typeof(TFilter)];
            return new DisposeAction(() => _disabled.Value = before);
        }
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant { Guid? TenantId { get; set; } }

    public interface ICurrentTenant { Guid? Id { get; } IDisposable Change(Guid? id); }

    public class CurrentTenant : ICurrentTenant, ISingletonDependency
    {
        private readonly AsyncLocal<Guid?> _id = new();
        public Guid? Id => _id.Value;

        public IDisposable Change(Guid? id)
        {
            var before = _id.Value;
            _id.Value = id;
            return new DisposeAction(() => _id.Value = before);
        }
    }
}
