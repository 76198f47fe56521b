using dodohold.core;

using Microsoft.Extensions.DependencyInjection;

namespace obrifen.core
{
    /// <summary>
    /// Sets up global state rather than adding services; the collection is returned unchanged for
    /// chaining.
    /// </summary>
    public static class CustomToken
    {
        public static IServiceCollection Init(this IServiceCollection services)
        {
            //配置token认证
            MyAuthorizationFactory.Register(new AdminProvider(), false);
            MyAuthorizationFactory.Register(new AppProvider(), false);
            // Only the API provider is registered with true; the admin and app providers pass
            // false.
            MyAuthorizationFactory.Register(new APIProvider(), true);
            RedisUtility.Init("Default");

            // Each call starts a new scheduler, so Init should run only once.
            new TimerScheduler(new TimerScheduler.TaskContainers()).Start();

            return services;
        }
    }
}
