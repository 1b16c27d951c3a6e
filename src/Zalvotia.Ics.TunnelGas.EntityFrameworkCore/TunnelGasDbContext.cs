/*
 * Exposes one table set for each of the five entities on ABP's DbContext. That base context also
 * carries the service provider from which the repositories and the query filters resolve services.
 */
namespace Zalvotia.Ics.TunnelGas.EntityFrameworkCore;

public class TunnelGasDbContext(DbContextOptions<TunnelGasDbContext> options, IServiceProvider serviceProvider)
    : AbpDbContext<TunnelGasDbContext>(options, serviceProvider)
{
    public DbSet<TunnelGasArea> TunnelGasAreas { get; set; }
    public DbSet<TunnelGasAreaNode> TunnelGasAreaNodes { get; set; }
    public DbSet<TunnelGasNodeType> TunnelGasNodeTypes { get; set; }
    public DbSet<TunnelGasRecord> TunnelGasRecords { get; set; }
    public DbSet<TunnelGasAlarmRecord> TunnelGasAlarmRecords { get; set; }
}
