/*
 * Defines the read shapes for gas readings and alarms. A reading DTO carries the area and node Ids
 * next to their names, and the list request adds an area and a time window, all nullable. A report
 * holds, for each node, the type's MinValue and two maximum thresholds together with a series of
 * time and value points. The alarm output extends the close shape, so closing takes and returns
 * the same handling fields.
 */
namespace Zalvotia.Ics.TunnelGas.Records.Dtos;

public class TunnelGasRecordDto : EntityDto<Guid>
{
    public Guid AreaId { get; set; }
    public string AreaName { get; set; }
    public Guid NodeId { get; set; }
    public string NodeName { get; set; }
    public string DeviceNo { get; set; }
    public int Node { get; set; }
    public DateTime RecordTime { get; set; }
    public double Value { get; set; }
}

public class TunnelGasRecordRequestDto : PagedAndSortedResultRequestDto
{
    public Guid? AreaId { get; set; }
    public DateTime? StartTime { get; set; }
    public DateTime? EndTime { get; set; }
}

public class TunnelGasRecordReportDto
{
    public Guid NodeId { get; set; }
    public string NodeName { get; set; }
    public double MinValue { get; set; }
    public double MaxValue1 { get; set; }
    public double MaxValue2 { get; set; }
    public List<TunnelGasRecordReportItemDto> Data { get; set; }
}

public class TunnelGasRecordReportItemDto
{
    public DateTime Time { get; set; }
    public double Value { get; set; }
}

/// <summary>
/// Because this type derives from CloseTunnelGasAlarmRecordDto, a returned alarm can be compared
/// field by field against the close input it came from.
/// </summary>
public class TunnelGasAlarmRecordDto : CloseTunnelGasAlarmRecordDto
{
    public Guid Id { get; set; }
    public Guid AreaId { get; set; }
    public string AreaName { get; set; }
    public Guid NodeId { get; set; }
    public string NodeName { get; set; }
}

public class CloseTunnelGasAlarmRecordDto
{
    public bool IsClosed { get; set; }
    public DateTime? CloseTime { get; set; }
    public Guid? CloserId { get; set; }
    public string CloserName { get; set; }
    public string ProblemReason { get; set; }
    public string TreatmentMethod { get; set; }
    public string ProcessingResults { get; set; }
}
