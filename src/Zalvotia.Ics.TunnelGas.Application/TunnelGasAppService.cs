/*
 * Base class for the module's application services that points localized text at TunnelGasResource
 * and object mapping at this module's AutoMapper context.
 */
using Zalvotia.Ics.TunnelGas.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.TunnelGas;

public abstract class TunnelGasAppService : ApplicationService
{
    protected TunnelGasAppService()
    {
        LocalizationResource = typeof(TunnelGasResource);
        ObjectMapperContext = typeof(TunnelGasApplicationModule);
    }
}
