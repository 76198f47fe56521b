using dodohold.core;
using dodohold.core.DBContext;

namespace obrifen.core;

/// <summary>
/// 转链日志
/// </summary>
public class TkLogCore
{
    public static Task ParseLogAsync(TkDataDTO ret, AlimamaPlus? ali = null)
    {
        ret.elapsedTime = Elapsed(ret.create_time);
        if (ali != null) ret.rawContent2 = ali.response;
        return InsertAsync("tk_data", ret);
    }

    public static Task ParseLogAsync(JdDataDTO ret)
    {
        ret.elapsedTime = Elapsed(ret.create_time);
        return InsertAsync("jd_data", ret);
    }

    public static Task ParseLogAsync(DyDataDTO ret)
    {
        ret.elapsedTime = Elapsed(ret.create_time);
        return InsertAsync("dy_data", ret);
    }

    public static Task ParseLogAsync(ToolParseDataDTO ret)
    {
        ret.elapsedTime = Elapsed(ret.create_time);
        return InsertAsync("tool_parse_data", ret);
    }

    private static int Elapsed(DateTime since) => (int)(DateTime.Now - since).TotalMilliseconds;

    /// <summary>
    /// 后台写入，不阻塞返回
    /// </summary>
    private static Task InsertAsync(string table, object row) => Task.Run(() =>
    {
        try
        {
            new Table(table).Insert(row);
        }
        catch (Exception ex)
        {
            new LoggerLibrary("parseLog", table)
                .Info(ex.Message, ex.StackTrace)
                .Save();
        }
    });
}
