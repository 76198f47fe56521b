// Stand-in for the maker's dodohold.core framework: sets CSRedisCore's RedisHelper up from the setting Redis:<name>.
namespace dodohold.core;

public static class RedisUtility
{
    public static void Init(string name) =>
        RedisHelper.Initialization(new CSRedis.CSRedisClient(AppSettings.Get($"Redis:{name}")));
}
