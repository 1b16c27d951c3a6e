/*
 * Runs a short demo against the started module and prints each result as JSON. It creates a gas
 * node type and an area, then adds two nodes on device D01 with different Node numbers. A reading
 * and an alarm are then written straight through the repositories and the typed cache. The last
 * two lines read the results back through the record and alarm services, and the application is
 * disposed when the top-level statements end.
 */
using System.Text.Json;
using Volo.Abp.Caching;
using Zalvotia.Ics.TunnelGas.Example;

using var application = TunnelGasExampleModule.Start();
// Every service below is resolved through this helper from the started application's provider.
T Get<T>() => application.ServiceProvider.GetRequiredService<T>();
// JsonSerializer defaults keep the C# property casing in the printed output.
void Print(string label, object value) => Console.WriteLine($"{label}: {JsonSerializer.Serialize(value)}");

var type = await Get<ITunnelGasNodeTypeAppService>().CreateAsync(new() { Name = "CH4", MaxValue1 = 0.5, MaxValue2 = 1 });
Print("node type", type);
var area = await Get<ITunnelGasAreaAppService>().CreateAsync(new() { Name = "Tunnel 1" });
Print("area", area);
var nodes = Get<ITunnelGasAreaNodeAppService>();
// Only this first node, Node 1 on D01, receives the reading and the alarm below.
var node = await nodes.CreateAsync(new() { AreaId = area.Id, TypeId = type.Id, Name = "K1 200m", DeviceNo = "D01", Node = 1 });
await nodes.CreateAsync(new() { AreaId = area.Id, TypeId = type.Id, Name = "K1 400m", DeviceNo = "D01", Node = 2 });
// GetAllListAsync is scoped by area Id and returns both nodes just created as one unpaged list.
Print("area nodes", (await nodes.GetAllListAsync(area.Id)).Items);

// The device collector's part: a reading, also cached as the node's latest, and an alarm.
var reading = await Get<ITunnelGasRecordRepository>().InsertAsync(
    new() { AreaId = area.Id, NodeId = node.Id, DeviceNo = "D01", Node = 1, RecordTime = DateTime.Now, Value = 0.62 });
// The entry is keyed by the node's Id, not the reading's, so a later SetAsync for the same node
// replaces it.
await Get<IDistributedCache<TunnelGasRecord, Guid>>().SetAsync(node.Id, reading);
await Get<ITunnelGasAlarmRecordRepository>().InsertAsync(new() { AreaId = area.Id, NodeId = node.Id });

Print("current list", (await Get<ITunnelGasRecordAppService>().GetCurrentListAsync()).Items);
Print("open alarms", await Get<ITunnelGasAlarmRecordAppService>().GetAlarmCountAsync());
