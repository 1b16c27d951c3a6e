/*
 * Carries the alarm fields published in distributed entity events: Id, area, node and the closed
 * flag.
 */
namespace Zalvotia.Ics.TunnelGas.Records.Etos;

public class TunnelGasAlarmRecordEto
{
    public Guid Id { get; set; }
    public Guid AreaId { get; set; }
    public Guid NodeId { get; set; }
    public bool IsClosed { get; set; }
}
