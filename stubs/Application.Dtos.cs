// Stand-in for ABP's Volo.Abp.Application.Dtos (Volo.Abp.Ddd.Application.Contracts).
namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey> { public TKey Id { get; set; } }

public class PagedAndSortedResultRequestDto
{
    public int SkipCount { get; set; }
    /// <summary>
    /// No upper limit is checked here, whereas ABP rejects values above MaxMaxResultCount.
    /// </summary>
    public int MaxResultCount { get; set; } = 10;
    public string Sorting { get; set; }
}

public class ListResultDto<T>(IReadOnlyList<T> items) { public IReadOnlyList<T> Items { get; } = items; }

public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items) : ListResultDto<T>(items) { public long TotalCount { get; } = totalCount; }
