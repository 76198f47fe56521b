/*
 * Keeps the active (status 1) rows of jd_pool in a static field backed by a Redis key and hands
 * out one at random. GetOne and Disabled both go through List, which checks memory first, then
 * Redis, then the database. Disabled lets only the first call per name in a short window update
 * the row and send an alert.
 */
using dodohold.core;
using dodohold.core.DBContext;

namespace obrifen.core;

/// <summary>
/// 京东账号池
/// </summary>
public class JdPoolCore
{
    /// <summary>
    /// 静态化
    /// </summary>
    private static IEnumerable<JdPoolDTO>? _cached = null;

    /// <summary>
    /// 锁对象
    /// </summary>
    private static readonly object _lockObj = new object();

    /// <summary>
    /// 从账号池中抽取一条记录
    /// </summary>
    /// <returns></returns>
    public static JdPoolDTO? GetOne()
    {
        var list = List();
        if (!list.Any()) return null;
        // 随机获一个
        return list.OrderBy(l => Guid.NewGuid()).FirstOrDefault();
    }

    /// <summary>
    /// 列出账号池
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<JdPoolDTO>? List(bool force = false)
    {
        // The in-memory copy is used unless force is set; only forced reloads replace it.
        if (!force && _cached != null) return _cached;
        string cacheKey = $"cache:jd_pool";
        IEnumerable<JdPoolDTO>? list = RedisHelper.Get<IEnumerable<JdPoolDTO>>(cacheKey);
        if (force || list == null)
        {
            // Only the database reload is serialized; the Redis read above runs unlocked.
            lock (_lockObj)
            {
                list = new Table("jd_pool")
                        .Where("status=@status", new { status = 1 })
                        .Select<JdPoolDTO>();
                if (list == null) return null;
                // Lifetime is 60*60*24*30 = 2,592,000, i.e. 30 days counted in seconds.
                RedisHelper.Set(cacheKey, list, 60 * 60 * 24 * 30);
            }
        }
        _cached = list;
        return list;
    }

    public static void Refresh()
    {
        _cached = null;
        List(true);
    }

    public static void Disabled(string name)
    {
        string cacheKey = $"cache:jd_pool:{name}:disabled";
        // The first call in the window gets 1 and goes on; repeats get 2, 3 and return, giving one
        // update and one alert per burst.
        long num = RedisHelper.IncrBy(cacheKey);
        RedisHelper.Expire(cacheKey, 10);
        if (num > 1) return;
        new Table("jd_pool")
            .Add("status", 0)
            .Where("name=@name", new { name })
            .Update();
        // 刷新账号缓存
        List(true);
        // 推送消息
        var notifyMess = new NotifyMessage
        {
            message = "【京东账号:" + name + "】禁用",
            priority = NotifyMessagePriority.High, //消息优先级
            tags = ["red_circle"],
        };
        NotifyCore.Notify(notifyMess);
    }
}
