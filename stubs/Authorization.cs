// Stand-in for ABP's authorization (Volo.Abp.Authorization) and the host's sign-in: a permission is granted when
// Thread.CurrentPrincipal holds a "Permission" claim of that name.
using System.Security.Claims;

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException(string policyName) : AbpException(policyName);
}

namespace Volo.Abp.Authorization.Permissions
{
    public interface IPermissionChecker { Task<bool> IsGrantedAsync(string name); }

    public class PermissionChecker : IPermissionChecker, ITransientDependency
    {
        public Task<bool> IsGrantedAsync(string name) => Task.FromResult(Thread.CurrentPrincipal is ClaimsPrincipal user && user.HasClaim("Permission", name));
    }
}
