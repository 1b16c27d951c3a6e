/*
 * Declares an empty ABP module for the domain layer.
 */
namespace Zalvotia.Ics.TunnelGas;

public class TunnelGasDomainModule : AbpModule;
