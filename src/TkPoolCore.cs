using dodohold.core;
using dodohold.core.DBContext;

namespace obrifen.core;

/// <summary>
/// 淘宝账号池
/// </summary>
public class TkPoolCore
{
    /// <summary>
    /// 静态化
    /// </summary>
    private static IEnumerable<TkPoolDTO>? _cached = null;

    /// <summary>
    /// 锁对象
    /// </summary>
    private static readonly object _lockObj = new object();

    /// <summary>
    /// 从账号池中抽取一条记录
    /// </summary>
    /// <returns></returns>
    public static TkPoolDTO? GetOne()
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
    public static IEnumerable<TkPoolDTO>? List(bool force = false)
    {
        if (!force && _cached != null) return _cached;
        string cacheKey = $"cache:tk_pool";
        IEnumerable<TkPoolDTO>? list = RedisHelper.Get<IEnumerable<TkPoolDTO>>(cacheKey);
        if (force || list == null)
        {
            lock (_lockObj)
            {
                list = new Table("tk_pool")
                        .Where("status=@status", new { status = 1 })
                        .Select<TkPoolDTO>();
                if (list == null) return null;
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
}
