using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

using dodohold.core;

namespace obrifen.core;

/// <summary>
/// 抖音转链(穿山甲)
/// </summary>
public class DyUnionPlus
{
    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(10) };

    public static DyDataDTO GetFormattedObject(string content, string ip, string oaid) => new()
    {
        channel = TkChannelEnum.dy,
        content = content,
        ip = ip,
        oaid = oaid,
        link_type = AlimamaPlus.GetLinkType(content),
    };

    public static bool ShouldIgnoreRequest(string ip, string oaid, out string? errMsg) =>
        AlimamaPlus.ShouldIgnoreRequest(ip, oaid, out errMsg);

    /// <summary>
    /// 商品转链，签名：MD5(app_id + timestamp + data + app_secret)
    /// </summary>
    public static async Task<DyDataDTO> DyParseAsync(PangolinDTO dy, string content, DyDataDTO ret)
    {
        ret.accountName = dy.name;
        var data = JsonSerializer.Serialize(new { product_url = Regex.Match(content, @"https?://[\w\-./?=&%#]+").Value });
        var timestamp = DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
        var sign = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(dy.app_key + timestamp + data + dy.app_secret)));

        var answer = await _http.PostAsJsonAsync(AppSettings.Get("Pangolin:Url"),
            new { app_id = dy.app_key, timestamp, sign_type = "MD5", sign, data });
        var root = JsonDocument.Parse(await answer.Content.ReadAsStringAsync()).RootElement;
        var code = root.GetProperty("code").GetInt32();
        if (code != 0)
        {
            // 10001: app_id 无效
            if (code == 10001) PangolinPoolCore.Disabled(dy.name);
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = root.GetProperty("desc").GetString() ?? string.Empty;
            return ret;
        }

        var link = root.GetProperty("data");
        ret.shortLinkurl = link.GetProperty("share_link").GetString() ?? string.Empty;
        ret.deeplink_url = link.GetProperty("dy_deeplink").GetString() ?? string.Empty;
        ret.taoToken = link.GetProperty("dy_password").GetString() ?? string.Empty;
        if (link.TryGetProperty("title", out var title)) ret.title = title.GetString() ?? string.Empty;
        return ret;
    }
}
