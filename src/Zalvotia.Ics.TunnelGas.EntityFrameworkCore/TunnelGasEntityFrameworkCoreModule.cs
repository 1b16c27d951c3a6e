/*
 * Registers TunnelGasDbContext once the domain and EF Core modules are loaded. The database
 * provider it uses is the configurer that AbpDbContextOptions holds.
 */
using Zalvotia.Ics.TunnelGas.EntityFrameworkCore;

namespace Zalvotia.Ics.TunnelGas;

[DependsOn(typeof(TunnelGasDomainModule), typeof(AbpEntityFrameworkCoreModule))]
public class TunnelGasEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context) =>
        context.Services.AddAbpDbContext<TunnelGasDbContext>();
}
