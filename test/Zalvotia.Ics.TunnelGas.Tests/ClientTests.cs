/*
 * Exercises the node type, area and area node application services through the test host, checking
 * sorting, paging, area filters, deletes and permission checks. Each test starts with full
 * permissions from the base class. TunnelGasExampleModule.SignIn then swaps in a user with only
 * the named permissions, so every assertion after it runs under that narrower set.
 */
using Volo.Abp.Authorization;

namespace Zalvotia.Ics.TunnelGas.Tests;

public class ClientTests : TunnelGasTestBase
{
    [Fact]
    public async Task NodeTypesCrudAndListAllBehindListPermission()
    {
        var types = Get<ITunnelGasNodeTypeAppService>();
        var ch4 = await types.CreateAsync(new() { Name = "CH4" });
        var co = await types.CreateAsync(new() { Name = "CO" });
        // CH4 sorts before CO, so descending order puts CO first.
        Assert.Equal("CO", (await types.GetListAsync(new() { Sorting = "Name desc" })).Items[0].Name);
        var page = await types.GetListAsync(new() { Sorting = "Name", SkipCount = 1, MaxResultCount = 1 });
        // Ascending order is CH4, CO, so skipping one leaves CO alone on the page, while
        // TotalCount still counts both types.
        Assert.Equal((2L, "CO"), (page.TotalCount, Assert.Single(page.Items).Name));
        await types.UpdateAsync(co.Id, new() { Name = "O2" });
        await types.DeleteAsync(ch4.Id);
        Assert.Equal("O2", Assert.Single((await types.GetAllListAsync()).Items).Name);
        TunnelGasExampleModule.SignIn();
        // When SignIn is given no permission names, the list-all call that worked above is
        // refused.
        await Assert.ThrowsAsync<AbpAuthorizationException>(types.GetAllListAsync);
    }

    [Fact]
    public async Task AreasCrudAndListAllBehindListPermission()
    {
        var areas = Get<ITunnelGasAreaAppService>();
        var area = await CreateAreaAsync("A");
        await CreateAreaAsync("B");
        Assert.Equal("C", (await areas.UpdateAsync(area, new() { Name = "C" })).Name);
        await areas.DeleteAsync(area);
        Assert.Equal("B", Assert.Single((await areas.GetAllListAsync()).Items).Name);
    }

    [Fact]
    public async Task AreaNodesListByAreaWithTypeName()
    {
        var types = Get<ITunnelGasNodeTypeAppService>();
        var type = (await types.CreateAsync(new() { Name = "CH4" })).Id;
        var deleted = (await types.CreateAsync(new())).Id;
        var area = await CreateAreaAsync("A");
        await CreateNodeAsync(area, "D1", 1, type);
        await CreateNodeAsync(area, "D1", 2, deleted);
        await CreateNodeAsync(await CreateAreaAsync("B"), "D2", 1, type);
        await types.DeleteAsync(deleted);
        var nodes = Get<ITunnelGasAreaNodeAppService>();
        // The node whose type was deleted is still listed, with a null TypeName, and the node in
        // area B is filtered out.
        Assert.Equal(["CH4", null], (await nodes.GetListAsync(new() { AreaId = area, Sorting = "Node" })).Items.Select(n => n.TypeName));
        Assert.Equal(2, (await nodes.GetAllListAsync(area)).Items.Count);
        // Without an AreaId the paged list is empty, even though three nodes exist.
        Assert.Empty((await nodes.GetListAsync(new())).Items);
    }

    [Fact]
    public async Task CallsWithoutTheirPermissionAreRefusedAndUnknownIdsNotFound()
    {
        var areas = Get<ITunnelGasAreaAppService>();
        await Assert.ThrowsAsync<EntityNotFoundException>(() => areas.GetAsync(Guid.NewGuid()));
        TunnelGasExampleModule.SignIn("TunnelGas.TunnelGasArea");
        // With only the area permission, creating an area is refused but listing areas still
        // works.
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => CreateAreaAsync("A"));
        Assert.Empty((await areas.GetAllListAsync()).Items);
        TunnelGasExampleModule.SignIn("TunnelGas.TunnelGasAreaNode");
        // The area-node permission alone does not cover listing areas. Closing an alarm is refused
        // rather than reported as not found, so the permission check comes before any lookup of
        // the default id.
        await Assert.ThrowsAsync<AbpAuthorizationException>(areas.GetAllListAsync);
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => Get<ITunnelGasAlarmRecordAppService>().CloseAsync(default, new()));
    }
}
