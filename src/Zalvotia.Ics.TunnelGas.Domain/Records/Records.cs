/*
 * Defines the gas reading and alarm aggregates and their repositories. A reading stores both the
 * area and node Ids along with the device's DeviceNo and Node number. An alarm starts with
 * IsClosed false and later gathers its closing fields. Neither type is soft-deletable or
 * multi-tenant, so neither is filtered by the data context.
 */
namespace Zalvotia.Ics.TunnelGas.Records;

public class TunnelGasRecord : AggregateRoot<Guid>
{
    public Guid AreaId { get; set; }
    public Guid NodeId { get; set; }
    public string DeviceNo { get; set; }
    public int Node { get; set; }
    public DateTime RecordTime { get; set; }
    public double Value { get; set; }
}

public class TunnelGasAlarmRecord : AggregateRoot<Guid>
{
    public Guid AreaId { get; set; }
    public Guid NodeId { get; set; }
    public bool IsClosed { get; set; }
    public DateTime? CloseTime { get; set; }
    public Guid? CloserId { get; set; }
    public string CloserName { get; set; }
    public string ProblemReason { get; set; }
    public string TreatmentMethod { get; set; }
    public string ProcessingResults { get; set; }
}

public interface ITunnelGasRecordRepository : IRepository<TunnelGasRecord, Guid>;

public interface ITunnelGasAlarmRecordRepository : IRepository<TunnelGasAlarmRecord, Guid>;
