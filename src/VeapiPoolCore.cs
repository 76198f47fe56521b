/*
 * Keeps the active veapi_pool rows (status 1) in a two-level cache: a static field in front of a
 * Redis entry. It hands out a row either at random or by id. Disabled turns a row off by name,
 * reloads the list and sends notifications.
 */
using dodohold.core;
using dodohold.core.DBContext;

namespace obrifen.core;

public class VeapiPoolCore
{
    private static IEnumerable<VeapiPoolDTO>? _cached;

    public static VeapiPoolDTO? GetOne()
    {
        var list = List();
        if (!list.Any()) return null;

        // A fresh Guid per row gives a random order, so each active row is equally likely to be
        // chosen.
        return list.OrderBy(l => Guid.NewGuid()).FirstOrDefault();
    }

    public static VeapiPoolDTO? Get(int id)
    {
        var list = List();
        if (!list.Any()) return null;

        var rs = list.Where(o => o.id == id);
        return rs.FirstOrDefault();
    }

    private static readonly object _lockObj = new();

    public static IEnumerable<VeapiPoolDTO>? List(bool force = false)
    {
        if (!force && _cached != null)
            return _cached;

        var key = $"cache:veapi_pool";
        var rs = RedisHelper.Get<IEnumerable<VeapiPoolDTO>>(key);
        if (force || rs == null)
        {
            lock (_lockObj)
            {
                rs = new Table("veapi_pool")
                    .Where("status=@status", new { status = 1 })
                    .Select<VeapiPoolDTO>();
                if (rs == null) return null;

                // Redis keeps the list for 60*60*24*30 = 2,592,000 seconds (30 days); force skips
                // both caches.
                RedisHelper.Set(key, rs, 60 * 60 * 24 * 30);
            }
        }
        _cached = rs;

        return rs;
    }

    public static void Refresh()
    {
        _cached = null;
        List(true);
    }

    public static void Disabled(string name)
    {
        var key = $"cache:veapi_pool:{name}:disabled";
        // The counter lets only the first call per name within 10 seconds act. That call gets 1;
        // later calls get 2 or more and return.
        var lockCount = RedisHelper.IncrBy(key, 1);
        if (lockCount > 1) return;

        RedisHelper.Expire(key, 10);
        // 禁用
        new Table("veapi_pool")
            .Add("status", 0)
            .Where("name=@name", new { name })
            .Update();

        // 刷新缓存
        List(true);

        NotifyCore.Notify(new NotifyMessage
        {
            message = $"【veapi:{name}】cookie 掉线",
            priority = NotifyMessagePriority.critical,
            tags = ["red_circle"]
        });
        NotifyCore.AnPushNotify("掉线", $"【veapi:{name}】cookie 掉线");
    }
}
