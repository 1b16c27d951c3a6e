// Stand-in for ABP's AbpDddApplicationModule (Volo.Abp.Ddd.Application).
namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule;
