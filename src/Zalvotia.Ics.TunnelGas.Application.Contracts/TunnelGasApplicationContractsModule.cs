/*
 * Declares an empty ABP module for the application contracts.
 */
namespace Zalvotia.Ics.TunnelGas;

public class TunnelGasApplicationContractsModule : AbpModule;
