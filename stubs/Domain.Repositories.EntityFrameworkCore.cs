// Stand-in for ABP's EF Core repository (Volo.Abp.EntityFrameworkCore).
using System.Linq.Expressions;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore;

public abstract class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext)
    : IRepository<TEntity, TKey>, IAsyncQueryableExecuter, IServiceProviderAccessor, ITransientDependency
    where TDbContext : AbpDbContext<TDbContext> where TEntity : class, IEntity<TKey>
{
    public IServiceProvider ServiceProvider => dbContext.ServiceProvider;
    private IQueryable<TEntity> Query => dbContext.Filter(dbContext.Set<TEntity>());
    public IAsyncQueryableExecuter AsyncExecuter => this;
    public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult(Query);
    public Task<List<TEntity>> GetListAsync() => Query.ToListAsync();
    public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate) => Query.Where(predicate).ToListAsync();
    public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate) => Query.FirstOrDefaultAsync(predicate);
    public async Task<TEntity> GetAsync(TKey id) => await FindAsync(e => e.Id.Equals(id)) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    public Task<TEntity> InsertAsync(TEntity entity) => dbContext.WriteAsync(entity, EntityState.Added);
    public Task<TEntity> UpdateAsync(TEntity entity) => dbContext.WriteAsync(entity, EntityState.Modified);
    /// <summary>
    /// A missing Id throws EntityNotFoundException here, whereas ABP's DeleteAsync by Id returns
    /// quietly when nothing is found.
    /// </summary>
    public async Task DeleteAsync(TKey id) => await dbContext.WriteAsync(await GetAsync(id), EntityState.Deleted);
}
