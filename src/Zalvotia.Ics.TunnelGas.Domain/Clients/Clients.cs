/*
 * Defines the client domain entities and their repositories. Areas are soft-deletable and area
 * nodes carry a tenant Id, so the data context's query filters hide deleted areas and other
 * tenants' nodes. Node types implement neither interface and are not filtered. A node refers to
 * its area and type only by Guid, with no navigation property.
 */
namespace Zalvotia.Ics.TunnelGas.Clients;

public class TunnelGasArea : AggregateRoot<Guid>, ISoftDelete
{
    public string Name { get; set; }
    public bool IsDeleted { get; set; }
}

public class TunnelGasNodeType : AggregateRoot<Guid>
{
    public string Name { get; set; }
    public double MinValue { get; set; }
    public double MaxValue1 { get; set; }
    public double MaxValue2 { get; set; }
}

public class TunnelGasAreaNode : AggregateRoot<Guid>, IMultiTenant
{
    public Guid AreaId { get; set; }
    public Guid TypeId { get; set; }
    public string Name { get; set; }
    public string DeviceNo { get; set; }
    public int Node { get; set; }
    public Guid? TenantId { get; set; }
}

public interface ITunnelGasAreaRepository : IRepository<TunnelGasArea, Guid>;

public interface ITunnelGasAreaNodeRepository : IRepository<TunnelGasAreaNode, Guid>;

public interface ITunnelGasNodeTypeRepository : IRepository<TunnelGasNodeType, Guid>;
