/*
 * Declares the empty marker type that names this module's localization resource.
 */
namespace Zalvotia.Ics.TunnelGas.Localization;

public class TunnelGasResource;
