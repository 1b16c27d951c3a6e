// Stand-in for ABP's event handler interfaces (Volo.Abp.EventBus). Volo.Abp.Core exposes a class named *LocalEventHandler
// as its ILocalEventHandler<T>, where the DbContext stand-in finds it.
namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<in TEvent> { Task HandleEventAsync(TEvent eventData); }
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent> { Task HandleEventAsync(TEvent eventData); }
}
