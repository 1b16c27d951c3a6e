/*
 * Checks the rules that the area and area node services enforce on writes. An area that still has
 * nodes can be renamed but not deleted. A device number cannot be reused in another area, even
 * from another tenant, and a device and node pair is unique within its area.
 */
namespace Zalvotia.Ics.TunnelGas.Tests;

public class NodeRuleTests : TunnelGasTestBase
{
    /// <summary>
    /// Fails unless the write throws a UserFriendlyException with exactly this message text.
    /// </summary>
    private async Task RefusedAsync(string message, Func<Task> write) =>
        Assert.Equal(message, (await Assert.ThrowsAsync<UserFriendlyException>(write)).Message);

    [Fact]
    public async Task AreaWithNodesIsNotDeleted()
    {
        var areas = Get<ITunnelGasAreaAppService>();
        var area = await CreateAreaAsync("A");
        var node = await CreateNodeAsync(area, "D1", 1);
        await RefusedAsync("区域[A]下还有节点，不能删除！", () => areas.DeleteAsync(area));
        await areas.UpdateAsync(area, new() { Name = "B" });
        Assert.Equal("B", (await areas.GetAsync(area)).Name);
        await Get<ITunnelGasAreaNodeAppService>().DeleteAsync(node);
        await areas.DeleteAsync(area);
        Assert.Empty((await areas.GetAllListAsync()).Items);
    }

    [Fact]
    public async Task DeviceNumberOfAnotherAreaInAnyTenantIsRefused()
    {
        var area = await CreateAreaAsync("A");
        using (Get<ICurrentTenant>().Change(Guid.NewGuid()))
        {
            // This node is created in another tenant and another area.
            await CreateNodeAsync(await CreateAreaAsync("B"), "D1", 1);
        }
        await RefusedAsync("设备号[D1] 已被占用！", () => CreateNodeAsync(area, "D1", 2));
        // The refused node was not stored, and the other tenant's node does not show in this
        // tenant's list.
        Assert.Empty((await Get<ITunnelGasAreaNodeRepository>().GetListAsync()));
    }

    [Fact]
    public async Task DeviceAndNodeAreUniqueInTheirArea()
    {
        var area = await CreateAreaAsync("A");
        var node = await CreateNodeAsync(area, "D1", 1);
        await RefusedAsync("设备号[D1]，节点[1] 已被占用！", () => CreateNodeAsync(area, "D1", 1));
        await CreateNodeAsync(area, "D1", 2);
        // Saving a node with its own device number and node is not treated as a clash with itself.
        await Get<ITunnelGasAreaNodeAppService>().UpdateAsync(node, new() { DeviceNo = "D1", Node = 1 });
    }
}
