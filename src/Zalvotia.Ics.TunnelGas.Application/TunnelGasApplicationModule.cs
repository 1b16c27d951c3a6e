/*
 * Registers the AutoMapper object mapper and the profiles in this assembly for the module. It also
 * makes ABP publish distributed entity events for alarm records, using the alarm event object as
 * the payload.
 */
using Zalvotia.Ics.TunnelGas.Clients;
using Zalvotia.Ics.TunnelGas.Records;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.TunnelGas;

[DependsOn(
    typeof(TunnelGasDomainModule),
    typeof(TunnelGasApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule))]
[DependsOn(
    typeof(AbpCachingModule))]
public class TunnelGasApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<TunnelGasApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to true, the map configuration is checked at startup, so a
            // destination member that is neither mapped nor ignored causes a failure then.
            options.AddMaps<TunnelGasApplicationModule>(validate: true);
        });

        Configure<AbpDistributedEntityEventOptions>(options =>
        {
            // Selecting the alarm record entity makes ABP publish distributed events when an alarm
            // is created, updated or deleted, which includes the update done by CloseAsync.
            options.AutoEventSelectors.Add<TunnelGasAlarmRecord>();
            // The event payload is built through the profile's map from alarm record to its event
            // object.
            options.EtoMappings.Add<TunnelGasAlarmRecord, Records.Etos.TunnelGasAlarmRecordEto>();
        });

    }
}
