/*
 * Gives each test its own running host, created in the constructor and disposed after the test. It
 * also provides helpers that resolve services and create areas and nodes through the application
 * services.
 */
namespace Zalvotia.Ics.TunnelGas.Tests;

// Each test starts the example's host: a fresh database, a user with all permissions.
public abstract class TunnelGasTestBase : IDisposable
{
    private readonly IAbpApplicationWithInternalServiceProvider _application;

    protected TunnelGasTestBase() => _application = TunnelGasExampleModule.Start(ConfigureServices);

    /// <summary>
    /// This is called from the base constructor, so an override runs before the derived constructor
    /// body and cannot rely on fields set there.
    /// </summary>
    protected virtual void ConfigureServices(IServiceCollection services) { }

    protected T Get<T>() => _application.ServiceProvider.GetRequiredService<T>();

    protected async Task<Guid> CreateAreaAsync(string name) => (await Get<ITunnelGasAreaAppService>().CreateAsync(new() { Name = name })).Id;

    /// <summary>
    /// The node name joins the device number and the node with a hyphen, so D1 and 1 give D1-1. An
    /// omitted type is passed as Guid.Empty.
    /// </summary>
    protected async Task<Guid> CreateNodeAsync(Guid areaId, string deviceNo, int node, Guid typeId = default) =>
        (await Get<ITunnelGasAreaNodeAppService>().CreateAsync(new() { AreaId = areaId, TypeId = typeId, Name = $"{deviceNo}-{node}", DeviceNo = deviceNo, Node = node })).Id;

    public void Dispose() => _application.Dispose();
}
