using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

using dodohold.core.DBContext;

namespace obrifen.core;

/// <summary>
/// 淘宝转链(veapi)
/// </summary>
public class AlimamaPlus(TkPoolDTO account)
{
    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(10) };

    /// <summary>
    /// veapi 原始返回，写入日志 rawContent2
    /// </summary>
    public string response { get; private set; } = string.Empty;

    public static TkDataDTO GetFormattedObject(string content, string ip, string oaid) => new()
    {
        channel = TkChannelEnum.taobao,
        content = content,
        ip = ip,
        oaid = oaid,
        link_type = GetLinkType(content),
    };

    /// <summary>
    /// 链接为 url，其它文本为 token
    /// </summary>
    public static LinkTypeEnum GetLinkType(string content) =>
        Regex.IsMatch(content, @"https?(://|%3A%2F%2F)", RegexOptions.IgnoreCase) ? LinkTypeEnum.url : LinkTypeEnum.token;

    /// <summary>
    /// 其它平台的链接
    /// </summary>
    public static bool OtherPlatform(string content) =>
        Regex.IsMatch(content, @"jd\.com|douyin\.com|meeting\.tencent\.com|pan\.baidu\.com", RegexOptions.IgnoreCase);

    public static bool ShouldIgnoreRequest(string ip, string oaid, out string? errMsg) =>
        ShouldIgnoreRequest(ip, oaid, config => config.ignorePercentage, out errMsg);

    /// <summary>
    /// 按 tk_config 的比例放弃转链：请求者(oaid，否则 ip)按哈希落入 0-99 的桶
    /// </summary>
    public static bool ShouldIgnoreRequest(string ip, string oaid, Func<TkConfigDTO, int> percentage, out string? errMsg)
    {
        errMsg = null;
        var config = new Table("tk_config").Select<TkConfigDTO>().FirstOrDefault();
        if (config == null) return false;

        var requester = string.IsNullOrEmpty(oaid) ? ip : oaid;
        var bucket = BitConverter.ToUInt32(MD5.HashData(Encoding.UTF8.GetBytes(requester))) % 100;
        var limit = percentage(config);
        if (bucket >= limit) return false;

        errMsg = $"按比例放弃转链({bucket}<{limit})";
        return true;
    }

    public async Task<TkDataDTO> UnionParse2Async(string content, TkDataDTO ret)
    {
        var veapi = VeapiPoolCore.Get(account.api_id);
        if (veapi == null)
        {
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "没有匹配账号";
            return ret;
        }

        var url = $"{account.end_point}?vekey={Uri.EscapeDataString(veapi.key)}&session={Uri.EscapeDataString(veapi.sessionKey)}" +
                  $"&pid={Uri.EscapeDataString(account.refpid)}&para={Uri.EscapeDataString(content)}";
        response = await _http.GetStringAsync(url);
        var root = JsonDocument.Parse(response).RootElement;
        var error = root.GetProperty("error").GetString();
        if (error != "0")
        {
            // -1: vekey 无效
            if (error == "-1") VeapiPoolCore.Disabled(veapi.name);
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = root.GetProperty("msg").GetString() ?? string.Empty;
            return ret;
        }

        var data = root.GetProperty("data");
        string Text(string name) => data.TryGetProperty(name, out var value) ? value.ToString() : string.Empty;
        ret.itemId = ret.num_iid = Text("item_id");
        ret.shortLinkurl = Text("short_url");
        ret.deeplink_url = "tbopen://m.taobao.com/tbopen/index.html?h5Url=" + Uri.EscapeDataString(Text("coupon_click_url"));
        ret.taoToken = Text("tpwd");
        ret.content = Text("tpwd_text");
        if (decimal.TryParse(Text("coupon_amount"), out var couponAmount)) ret.couponAmount = couponAmount;
        ret.couponEffectiveStartTime = Text("coupon_start_time");
        ret.couponEffectiveEndTime = Text("coupon_end_time");
        return ret;
    }
}
