using System.Text.RegularExpressions;

namespace obrifen.core;

/// <summary>
/// 工具转链：腾讯会议、百度网盘
/// </summary>
public class ToolParsePlus
{
    public static ToolParseDataDTO GetFormattedObject(string content, string ip, string oaid) => new()
    {
        content = content,
        ip = ip,
        oaid = oaid,
    };

    /// <summary>
    /// 会议号(9位，可含空格或-)或 meeting.tencent.com 链接
    /// </summary>
    public static void WemeetParse(string content, ref ToolParseDataDTO ret)
    {
        ret.channel = TkChannelEnum.wemeet;
        var link = Regex.Match(content, @"https?://meeting\.tencent\.com/[\w\-./?=&%]+").Value;
        var number = Regex.Match(content, @"(?<![\d\-])\d{3}[ \-]?\d{3}[ \-]?\d{3}(?![\d\-])").Value;
        if (link == "" && number == "")
        {
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "没有会议号或会议链接";
            return;
        }
        ret.shortLinkurl = link;
        ret.deeplink_url = number != ""
            ? "wemeet://page/inmeeting?meeting_code=" + Regex.Replace(number, @"\D", "")
            : "wemeet://page/inmeeting?url=" + Uri.EscapeDataString(link);
    }

    /// <summary>
    /// pan.baidu.com/s/ 链接，提取码取 ?pwd= 或 提取码
    /// </summary>
    public static void PanParse(string content, ref ToolParseDataDTO ret)
    {
        ret.channel = TkChannelEnum.bdpan;
        var link = Regex.Match(content, @"pan\.baidu\.com/s/([A-Za-z0-9_\-]+)");
        if (!link.Success)
        {
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "没有网盘链接";
            return;
        }
        var code = Regex.Match(content, @"(?:pwd=|提取码[:：]?\s*)([A-Za-z0-9]{4})").Groups[1].Value;
        ret.shortLinkurl = $"https://pan.baidu.com/s/{link.Groups[1].Value}" + (code == "" ? "" : $"?pwd={code}");
        ret.deeplink_url = "baiduyun://open?url=" + Uri.EscapeDataString(ret.shortLinkurl);
    }
}
