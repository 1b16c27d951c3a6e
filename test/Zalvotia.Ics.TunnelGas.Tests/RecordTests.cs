/*
 * Checks the record service's time-filtered history list, its current-reading list built from the
 * distributed cache, and its ten-minute report. Readings are inserted straight through the
 * repository, and areas and nodes are created through the base class helpers.
 */
using Volo.Abp.Caching;

namespace Zalvotia.Ics.TunnelGas.Tests;

public class RecordTests : TunnelGasTestBase
{
    /// <summary>
    /// Read once, so every inserted time and every expected time falls on the same day.
    /// </summary>
    private static readonly DateTime Today = DateTime.Today;

    // As the device collector stores a reading.
    private Task InsertAsync(Guid areaId, Guid nodeId, int minute, double value = 1) =>
        Get<ITunnelGasRecordRepository>().InsertAsync(new() { AreaId = areaId, NodeId = nodeId, RecordTime = Today.AddMinutes(minute), Value = value });

    [Fact]
    public async Task ListFiltersByAreaAndInclusiveTimeRangeWithNames()
    {
        var area = await CreateAreaAsync("A");
        var node = await CreateNodeAsync(area, "D1", 1);
        // Minutes 9 and 21 fall outside the queried range. The pair that uses the area id as node
        // id has no matching node. The pair that uses the node id as area id is removed by the
        // area filter.
        foreach (var (areaId, nodeId, minute) in new[] { (area, node, 9), (area, node, 10), (area, node, 20), (area, node, 21), (area, area, 10), (node, node, 10) })
        {
            await InsertAsync(areaId, nodeId, minute);
        }
        var page = await Get<ITunnelGasRecordAppService>().GetListAsync(new() { AreaId = area, StartTime = Today.AddMinutes(10), EndTime = Today.AddMinutes(20) });
        // Both ends of the range are inclusive, so the readings at minutes 10 and 20 appear. The
        // reading with no matching node has a null NodeName, which sorts first.
        Assert.Equal([(null, "A"), ("D1-1", "A"), ("D1-1", "A")], page.Items.Select(r => (r.NodeName, r.AreaName)).Order());
    }

    [Fact]
    public async Task CurrentListShowsTheCachedReadingOrTheNodeAlone()
    {
        var area = await CreateAreaAsync("A");
        var cached = await CreateNodeAsync(area, "D1", 1);
        await CreateNodeAsync(area, "D1", 2);
        await Get<IDistributedCache<TunnelGasRecord, Guid>>().SetAsync(cached, new() { NodeId = cached, Value = 0.7 });
        var items = (await Get<ITunnelGasRecordAppService>().GetCurrentListAsync()).Items.OrderBy(r => r.Value);
        // The uncached node appears with its area, device number and node, and a value of 0. The
        // cached entry shows only what was stored in the cache, so its other fields keep their
        // defaults.
        Assert.Equal([(area, "D1", 2, 0), (default, null, 0, 0.7)], items.Select(r => (r.AreaId, r.DeviceNo, r.Node, r.Value)));
    }

    [Fact]
    public async Task ReportGivesEachTenMinuteStepTheMaximumInsideIt()
    {
        var type = await Get<ITunnelGasNodeTypeAppService>().CreateAsync(new() { MinValue = 0.1, MaxValue1 = 0.5, MaxValue2 = 1 });
        var area = await CreateAreaAsync("A");
        var node = await CreateNodeAsync(area, "D1", 1, type.Id);
        await InsertAsync(area, node, 1, 0.3);
        await InsertAsync(area, node, 10, 0.4);
        await InsertAsync(area, node, 25, 0.9);
        var report = Assert.Single(await Get<ITunnelGasRecordAppService>().GetReportListAsync(area));
        // The limits come from the node's type. There are 24 × 6 + 1 = 145 steps, running from
        // midnight to the next midnight inclusive.
        Assert.Equal((0.1, 0.5, 1d, 145, Today.AddDays(1)), (report.MinValue, report.MaxValue1, report.MaxValue2, report.Data.Count, report.Data[^1].Time));
        // Minutes 1 and 10 both fall in the midnight step, whose maximum is 0.4. The 00:10 step
        // has no reading and reports 0. Minute 25 falls in the 00:20 step.
        Assert.Equal([0.4, 0, 0.9, 0], report.Data.Take(4).Select(d => d.Value));
        // An area with no nodes yields no report entries.
        Assert.Empty(await Get<ITunnelGasRecordAppService>().GetReportListAsync(await CreateAreaAsync("B")));
    }
}
