// Stand-in for ABP's typed distributed cache (Volo.Abp.Caching): JSON over Microsoft's MemoryDistributedCache.
using System.Text.Json;
using Microsoft.Extensions.Caching.Distributed;

namespace Volo.Abp.Caching;

public interface IDistributedCache<TCacheItem, TCacheKey> where TCacheItem : class
{
    Task<TCacheItem> GetAsync(TCacheKey key);
    Task SetAsync(TCacheKey key, TCacheItem value);
}

public class DistributedCache<TCacheItem, TCacheKey>(IDistributedCache cache) : IDistributedCache<TCacheItem, TCacheKey> where TCacheItem : class
{
    private static string Key(TCacheKey key) => $"{typeof(TCacheItem).FullName}:{key}";
    public async Task<TCacheItem> GetAsync(TCacheKey key) => await cache.GetStringAsync(Key(key)) is { } json ? JsonSerializer.Deserialize<TCacheItem>(json) : null;
    /// <summary>
    /// No expiry is set here, whereas ABP applies its global entry options, a 20-minute sliding
    /// expiration by default.
    /// </summary>
    public Task SetAsync(TCacheKey key, TCacheItem value) => cache.SetStringAsync(Key(key), JsonSerializer.Serialize(value));
}

public class AbpCachingModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context) =>
        context.Services.AddDistributedMemoryCache().AddSingleton(typeof(IDistributedCache<,>), typeof(DistributedCache<,>));
}
