/*
 * Tests the alarm service through the test base's Get, CreateAreaAsync and CreateNodeAsync
 * helpers. The class registers itself as the distributed handler for updated alarm ETOs so it can
 * record what closing an alarm publishes. Alarms are inserted straight through the repository,
 * since the service is read-only apart from CloseAsync. One test checks the names in the list, the
 * count before and after a close, and that CloseAsync echoes the handling fields. The other checks
 * that a close publishes exactly one updated ETO.
 */
using Volo.Abp.Domain.Entities.Events.Distributed;
using Zalvotia.Ics.TunnelGas.Records.Dtos;
using Zalvotia.Ics.TunnelGas.Records.Etos;

namespace Zalvotia.Ics.TunnelGas.Tests;

public class AlarmTests : TunnelGasTestBase, IDistributedEventHandler<EntityUpdatedEto<TunnelGasAlarmRecordEto>>
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so each test's list starts empty.
    /// </summary>
    private readonly List<TunnelGasAlarmRecordEto> _updated = [];

    /// <summary>
    /// Registering this instance means the data context's publisher hands each updated alarm ETO to
    /// the handler below.
    /// </summary>
    protected override void ConfigureServices(IServiceCollection services) =>
        services.AddSingleton<IDistributedEventHandler<EntityUpdatedEto<TunnelGasAlarmRecordEto>>>(this);

    /// <summary>
    /// The publisher awaits this before the write commits, so the ETO is already in _updated when
    /// CloseAsync returns.
    /// </summary>
    Task IDistributedEventHandler<EntityUpdatedEto<TunnelGasAlarmRecordEto>>.HandleEventAsync(EntityUpdatedEto<TunnelGasAlarmRecordEto> eventData) =>
        Task.Run(() => _updated.Add(eventData.Entity));

    // As the device collector raises an alarm.
    private Task<TunnelGasAlarmRecord> RaiseAsync(Guid areaId = default, Guid nodeId = default) =>
        Get<ITunnelGasAlarmRecordRepository>().InsertAsync(new() { AreaId = areaId, NodeId = nodeId });

    [Fact]
    public async Task AlarmsListWithNamesCountOpenAndClose()
    {
        var area = await CreateAreaAsync("A");
        var alarm = await RaiseAsync(area, await CreateNodeAsync(area, "D1", 1));
        // A second alarm with default Ids, which makes the count below 2 and not 1.
        await RaiseAsync();
        var alarms = Get<ITunnelGasAlarmRecordAppService>();
        // Contains is used instead of a full match because the list also holds the second alarm.
        Assert.Contains(("A", "D1-1"), (await alarms.GetListAsync(new())).Items.Select(a => (a.AreaName, a.NodeName)));
        // Any Guid will do as CloserId, so the area's Id is reused.
        var input = new CloseTunnelGasAlarmRecordDto { IsClosed = true, CloseTime = DateTime.Today, CloserId = area, CloserName = "a", ProblemReason = "b", TreatmentMethod = "c", ProcessingResults = "d" };
        Assert.Equal(2, await alarms.GetAlarmCountAsync());
        // Assert.Equivalent compares only the input's properties, so the returned DTO, which adds
        // Id and the names, passes when its closing fields match.
        Assert.Equivalent(input, await alarms.CloseAsync(alarm.Id, input));
        // The count falls from 2 to 1, so a closed alarm is no longer counted.
        Assert.Equal(1, await alarms.GetAlarmCountAsync());
    }

    [Fact]
    public async Task ClosingIsPublishedAsAnUpdatedEto()
    {
        var alarm = await RaiseAsync();
        await Get<ITunnelGasAlarmRecordAppService>().CloseAsync(alarm.Id, new() { IsClosed = true });
        // Single also shows that the insert in RaiseAsync published no updated ETO, only the close
        // did.
        var eto = Assert.Single(_updated);
        Assert.Equal((alarm.Id, true), (eto.Id, eto.IsClosed));
    }
}
