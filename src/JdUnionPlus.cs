using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

using dodohold.core;

namespace obrifen.core;

/// <summary>
/// 京东联盟转链
/// </summary>
public class JdUnionPlus
{
    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(10) };

    public static JdDataDTO GetFormattedObject(string content, string ip, string oaid) => new()
    {
        channel = TkChannelEnum.jd,
        content = content,
        ip = ip,
        oaid = oaid,
        link_type = AlimamaPlus.GetLinkType(content),
    };

    public static bool ShouldIgnoreRequest(string ip, string oaid, out string? errMsg) =>
        AlimamaPlus.ShouldIgnoreRequest(ip, oaid, config => config.jdIgnorePercentage, out errMsg);

    /// <summary>
    /// jd.union.open.promotion.byunionid.get
    /// </summary>
    public static async Task<JdDataDTO> JdParseAsync(JdPoolDTO jd, string content, JdDataDTO ret)
    {
        ret.accountName = jd.name;
        var param = new SortedDictionary<string, string>(StringComparer.Ordinal)
        {
            ["method"] = "jd.union.open.promotion.byunionid.get",
            ["app_key"] = jd.app_key,
            ["timestamp"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            ["v"] = "1.0",
            ["sign_method"] = "md5",
            ["360buy_param_json"] = JsonSerializer.Serialize(new
            {
                promotionCodeReq = new
                {
                    materialId = Regex.Match(content, @"https?://[\w\-./?=&%#]+").Value,
                    unionId = jd.unionid,
                    siteId = jd.site_id,
                }
            }),
        };
        var sign = jd.app_secret + string.Concat(param.Select(p => p.Key + p.Value)) + jd.app_secret;
        param["sign"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(sign)));

        var answer = await _http.PostAsync(AppSettings.Get("JdUnion:Url"), new FormUrlEncodedContent(param));
        var root = JsonDocument.Parse(await answer.Content.ReadAsStringAsync()).RootElement;
        if (root.TryGetProperty("error_response", out var error))
        {
            // 19: app_key 无效
            if (error.GetProperty("code").GetString() == "19") JdPoolCore.Disabled(jd.name);
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = error.GetProperty("zh_desc").GetString() ?? string.Empty;
            return ret;
        }

        var result = root.GetProperty("jd_union_open_promotion_byunionid_get_responce").GetProperty("getResult");
        if (result.GetProperty("code").GetInt32() != 200)
        {
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = result.GetProperty("message").GetString() ?? string.Empty;
            return ret;
        }

        ret.shortLinkurl = result.GetProperty("data").GetProperty("shortURL").GetString() ?? string.Empty;
        ret.deeplink_url = "openapp.jdmobile://virtual?params=" +
            Uri.EscapeDataString(JsonSerializer.Serialize(new { category = "jump", des = "m", url = ret.shortLinkurl }));
        ret.itemId = Regex.Match(content, @"item(?:\.m)?\.jd\.com/(?:product/)?(\d+)").Groups[1].Value;
        return ret;
    }
}
