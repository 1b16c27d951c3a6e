/*
 * Defines the data shapes that the client services take and return. The area-node DTOs stack by
 * inheritance: the update shape holds TypeId, Name, DeviceNo and Node, the create shape adds
 * AreaId, and the output adds Id and TypeName. An update input therefore carries no AreaId. The
 * node-type output extends its input shape with Id instead of deriving from EntityDto.
 */
namespace Zalvotia.Ics.TunnelGas.Clients.Dtos;

public class TunnelGasAreaDto : EntityDto<Guid>
{
    public string Name { get; set; }
}

public class CreateUpdateTunnelGasAreaDto
{
    public string Name { get; set; }
}

public class TunnelGasNodeTypeDto : CreateUpdateTunnelGasNodeTypeDto
{
    public Guid Id { get; set; }
}

public class CreateUpdateTunnelGasNodeTypeDto
{
    public string Name { get; set; }
    public double MinValue { get; set; }
    public double MaxValue1 { get; set; }
    public double MaxValue2 { get; set; }
}

public class TunnelGasAreaNodeDto : CreateTunnelGasAreaNodeDto
{
    public Guid Id { get; set; }
    public string TypeName { get; set; }
}

public class CreateTunnelGasAreaNodeDto : UpdateTunnelGasAreaNodeDto
{
    public Guid AreaId { get; set; }
}

public class UpdateTunnelGasAreaNodeDto
{
    public Guid TypeId { get; set; }
    public string Name { get; set; }
    public string DeviceNo { get; set; }
    public int Node { get; set; }
}

/// <summary>
/// AreaId is a non-nullable Guid, so a request that leaves it unset still carries the default Guid.
/// </summary>
public class TunnelGasAreaNodeRequestDto : PagedAndSortedResultRequestDto
{
    public Guid AreaId { get; set; }
}
