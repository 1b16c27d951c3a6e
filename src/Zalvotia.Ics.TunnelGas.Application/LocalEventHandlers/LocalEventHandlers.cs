/*
 * Two local event handlers enforce rules on areas and their nodes by throwing user-friendly
 * exceptions. The area handler stops soft deletion of an area that still has nodes and names the
 * area in a localized message. The node handler runs on every node change and rejects duplicate
 * device numbers.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.TunnelGas.Clients;
using Zalvotia.Ics.TunnelGas.Localization;
using Microsoft.Extensions.Localization;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;
using System.Linq;
using Volo.Abp.Data;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.TunnelGas.LocalEventHandlers;


public class TunnelGasAreaLocalEventHandler : ILocalEventHandler<EntityDeletedEventData<TunnelGasArea>>, ITransientDependency
{
    private readonly ITunnelGasAreaNodeRepository _nodeRepository;


    private IStringLocalizer _localizer;
    protected IStringLocalizerFactory StringLocalizerFactory;

    /// <summary>
    /// The localizer is created from the factory on first use and then cached.
    /// </summary>
    protected IStringLocalizer L
    {
        get
        {
            if (_localizer == null)
            {
                _localizer = StringLocalizerFactory.Create(typeof(TunnelGasResource));
            }

            return _localizer;
        }
    }
    public TunnelGasAreaLocalEventHandler(
        ITunnelGasAreaNodeRepository nodeRepository,
        IStringLocalizerFactory stringLocalizerFactory)
    {
        _nodeRepository = nodeRepository;
        StringLocalizerFactory = stringLocalizerFactory;
    }
    public async Task HandleEventAsync(EntityDeletedEventData<TunnelGasArea> eventData)
    {
        var area = eventData.Entity;

        // Only a soft-deleted area is checked. A deletion event whose entity is not flagged as
        // deleted passes without a check.
        if (area.IsDeleted)
        {
            if (await _nodeRepository.AnyAsync(x => x.AreaId == area.Id))
            {
                throw new Volo.Abp.UserFriendlyException(L["TunnelGasAreaNodeNotEmpty", area.Name]);
            }
        }

    }
}



public class TunnelGasAreaNodeLocalEventHandler : ILocalEventHandler<EntityChangedEventData<TunnelGasAreaNode>>, ITransientDependency
{
    private readonly ITunnelGasAreaNodeRepository _repository;
    private readonly IDataFilter _dataFilter;

    public TunnelGasAreaNodeLocalEventHandler(ITunnelGasAreaNodeRepository repository,
        IDataFilter dataFilter)
    {
        _repository = repository;
        _dataFilter = dataFilter;
    }
    public async Task HandleEventAsync(EntityChangedEventData<TunnelGasAreaNode> eventData)
    {
        var node = eventData.Entity;
        // Disabling the tenant filter makes both checks cover all tenants.
        using (_dataFilter.Disable<IMultiTenant>())
        {
            // For example, if a node in area X already uses device 7, saving a node for area Y
            // with device 7 throws here. The node's own row never matches this check.
            if (await _repository.AnyAsync(x => x.DeviceNo == node.DeviceNo && x.AreaId != node.AreaId))
            {
                throw new Volo.Abp.UserFriendlyException($"设备号[{node.DeviceNo}] 已被占用！");
            }
            // Within one area, device 7 can carry several nodes, but two records with device 7 and
            // node 1 clash. The Id test leaves out the node itself.
            if (await _repository.AnyAsync(x => x.DeviceNo == node.DeviceNo && x.AreaId == node.AreaId && x.Node == node.Node && x.Id != node.Id))
            {
                throw new Volo.Abp.UserFriendlyException($"设备号[{node.DeviceNo}]，节点[{node.Node}] 已被占用！");
            }
        }

    }
}
