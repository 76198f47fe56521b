/*
 * Turns user-submitted text into converted links for one of several channels. UnionParseAsync
 * picks a parser by the channel string. Each parser builds a result object from the content,
 * URL-decodes the content into rawContent, and runs a channel helper inside try/catch. It then
 * records the outcome with TkLogCore.ParseLogAsync and wraps selected fields in an APIResult. The
 * account-based parsers first run a ShouldIgnoreRequest check and draw an account from a pool,
 * returning early with a failure reason if either stops them. Unexpected exceptions go to a
 * LoggerLibrary file and a critical notification; in the async parsers, cancellations are reported
 * as timeouts instead.
 */
namespace obrifen.core;

using dodohold.core;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;

/// <summary>
/// Stateless: every member is static, and each call works only on its own result object and
/// arguments.
/// </summary>
public class UnionParseCore
{
    /// <summary>
    /// 统一转链
    /// </summary>
    /// <param name="content"></param>
    /// <param name="ip"></param>
    /// <param name="oaid"></param>
    /// <returns></returns>
    public static async Task<ActionResult> UnionParseAsync(string content, string channel, string ip, string oaid)
    {
        // Matching is exact and case-sensitive. Any other value, including null, falls through to
        // TaobaoParseAsync. WemeetParse and PanParse are synchronous, so only the other three are
        // awaited.
        return channel switch
        {
            "wemeet" => WemeetParse(content, ip, oaid),
            "bdpan" => PanParse(content, ip, oaid),
            "jd" => await JdParseAsync(content, ip, oaid),
            "dy" => await DyParseAsync(content, ip, oaid),
            _ => await TaobaoParseAsync(content, ip, oaid),
        };
    }

    /// <summary>
    /// 微会转链
    /// </summary>
    /// <param name="content"></param>
    /// <param name="ip"></param>
    /// <param name="oaid"></param>
    /// <returns></returns>
    public static APIResult WemeetParse(string content, string ip, string oaid)
    {
        // The result object is built from the content as received, before URL-decoding; only
        // rawContent gets the decoded text. Every parser in this class uses the same order.
        var ret = ToolParsePlus.GetFormattedObject(content, ip, oaid);

        content = content.UrlDecode();
        ret.rawContent = content;

        try
        {
            // The helper fills ret through ref, so anything it set before throwing stays on ret
            // and is still passed to the parse log below.
            ToolParsePlus.WemeetParse(content, ref ret);
        }
        catch (Exception ex)
        {
            new LoggerLibrary("unionParse", "wemeet_error")
                .Info(ip, oaid)
                .Info(content)
                .Info(ex.Message, ex.StackTrace)
                .Save();
            NotifyCore.Notify(new NotifyMessage
            {
                message = $"【转链异常Wemeet】\n{content}\n\n{ex.Message}\n{ex.StackTrace}",
                priority = NotifyMessagePriority.critical,
                tags = ["red_circle"]
            });

            // Failure is recorded on ret instead of being rethrown, so the caller always gets an
            // APIResult and the parse log below still runs.
            ret.success = false;
            ret.message = "内部错误";
            ret.reason = "转链接口异常";
        }

        TkLogCore.ParseLogAsync(ret);

        // Only five fields leave the method. The result code is Fail exactly when success is
        // false, whether the helper or the catch cleared it.
        return new(
            new
            {
                ret.success,
                message = ret.message,
                channel = ret.channel.ToString(),
                shortLinkurl = ret.shortLinkurl,
                deeplink_url = ret.deeplink_url,
            },
            ret.success ? APIResultCodeEnum.Success : APIResultCodeEnum.Fail
        );
    }

    /// <summary>
    /// wangpan转链
    /// </summary>
    /// <param name="content"></param>
    /// <param name="ip"></param>
    /// <param name="oaid"></param>
    /// <returns></returns>
    public static APIResult PanParse(string content, string ip, string oaid)
    {
        // Same flow as WemeetParse; only the helper, the log file name and the notification prefix
        // differ.
        var ret = ToolParsePlus.GetFormattedObject(content, ip, oaid);

        content = content.UrlDecode();
        ret.rawContent = content;

        try
        {
            ToolParsePlus.PanParse(content, ref ret);
        }
        catch (Exception ex)
        {
            new LoggerLibrary("unionParse", "pan_error")
                .Info(ip, oaid)
                .Info(content)
                .Info(ex.Message, ex.StackTrace)
                .Save();
            NotifyCore.Notify(new NotifyMessage
            {
                message = $"【转链异常Pan】\n{content}\n\n{ex.Message}\n{ex.StackTrace}",
                priority = NotifyMessagePriority.critical,
                tags = ["red_circle"]
            });

            ret.success = false;
            ret.message = "内部错误";
            ret.reason = "转链接口异常";
        }

        TkLogCore.ParseLogAsync(ret);

        return new(
            new
            {
                ret.success,
                message = ret.message,
                channel = ret.channel.ToString(),
                shortLinkurl = ret.shortLinkurl,
                deeplink_url = ret.deeplink_url,
            },
            ret.success ? APIResultCodeEnum.Success : APIResultCodeEnum.Fail
        );
    }

    /// <summary>
    /// 淘宝转链
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    public static async Task<APIResult> TaobaoParseAsync(string content, string ip = "", string oaid = "")
    {
        // ali stays null until an account is picked, so the final ParseLogAsync receives null when
        // an exception is thrown before that point.
        AlimamaPlus? ali = null;
        var ret = AlimamaPlus.GetFormattedObject(content, ip, oaid);
        content = content.UrlDecode();
        ret.rawContent = content;

        try
        {
            // OtherPlatform is checked on the decoded content before the ip/oaid filter. It is the
            // only early exit here that passes an explicit Fail code, and its response carries the
            // channel but no coupon or token fields.
            if (AlimamaPlus.OtherPlatform(content))
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = "平台错误";
                TkLogCore.ParseLogAsync(ret);
                return new(
                    new
                    {
                        channel = ret.channel.ToString(),
                        ret.success,
                        message = ret.message,
                        shortLinkurl = ret.shortLinkurl,
                        deeplink_url = ret.deeplink_url,
                    },
                    APIResultCodeEnum.Fail
                );
            }

            // Requests filtered by ip or oaid return the checker's own reason in ret.reason. No
            // result code is passed, so the response takes whatever the APIResult constructor sets
            // by default.
            if (AlimamaPlus.ShouldIgnoreRequest(ip, oaid, out string? errMsg))
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = errMsg;
                TkLogCore.ParseLogAsync(ret);
                return new(
                    new
                    {
                        ret.success,
                        message = ret.message,
                        content = ret.content,
                        couponAmount = ret.couponAmount,
                        taoToken = ret.taoToken,
                        shortLinkurl = ret.shortLinkurl,
                        deeplink_url = ret.deeplink_url,
                    }
                );
            }

            // An account is taken from TkPoolCore on every request. If none is available, the
            // method logs and returns without calling the parser.
            var taobao = TkPoolCore.GetOne();
            if (taobao == null)
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = "没有匹配账号";
                TkLogCore.ParseLogAsync(ret);
                return new(
                    new
                    {
                        ret.success,
                        message = ret.message,
                        content = ret.content,
                        couponAmount = ret.couponAmount,
                        taoToken = ret.taoToken,
                        shortLinkurl = ret.shortLinkurl,
                        deeplink_url = ret.deeplink_url,
                    }
                );
            }

            // accountName is set before parsing, so the log records which account was used even if
            // UnionParse2Async throws.
            ret.accountName = taobao.name;

            ali = new(taobao);

            // ret is replaced by the returned object, so fields set earlier survive only if
            // UnionParse2Async carries them over.
            ret = await ali.UnionParse2Async(content, ret);
        }
        catch (Exception ex) when (ex.Message.Contains("A task was canceled"))
        {
            // Matched by message text: exceptions whose message contains the standard
            // TaskCanceledException text, such as an HttpClient timeout, are reported as timeouts.
            // They get no log file entry and no notification.
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "请求超时";
        }
        catch (Exception ex)
        {
            new LoggerLibrary("unionParse", "tb_error")
                .Info(ip, oaid)
                .Info(content)
                .Info(ex.Message, ex.StackTrace)
                .Save();
            NotifyCore.Notify(new NotifyMessage
            {
                message = $"【转链异常TB】\n{content}\n\n{ex.Message}\n{ex.StackTrace}",
                priority = NotifyMessagePriority.critical,
                tags = ["red_circle"]
            });

            // Unlike the catch blocks of the other parsers, this one reuses the early-exit message
            // instead of an internal-error text.
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "转链接口异常";
        }

        // Reached after a full parse, a timeout or an exception. The early exits above log for
        // themselves and return before this point, so each request is logged once.
        TkLogCore.ParseLogAsync(ret, ali);

        // Item fields are renamed for the client: itemId goes out as num_iid and itemName as
        // title. No result code is passed here either, so clients must read success to detect
        // failures.
        return new(
            new
            {
                ret.success,
                message = ret.message,
                link_type = ret.link_type.ToString(),
                channel = ret.channel.ToString(),
                channel2 = ret.channel_type,
                num_iid = ret.itemId,
                title = ret.itemName,
                pic = ret.pic,
                promotionPrice = ret.promotionPrice,
                couponAmount = ret.couponAmount,
                couponEffectiveStartTime = ret.couponEffectiveStartTime,
                couponEffectiveEndTime = ret.couponEffectiveEndTime,
                shortLinkurl = ret.shortLinkurl,
                deeplink_url = ret.deeplink_url,
                content = ret.content,
                taoToken = ret.taoToken,
            }
        );
    }

    /// <summary>
    /// 京东转链
    /// </summary>
    /// <param name="content"></param>
    /// <param name="ip"></param>
    /// <param name="oaid"></param>
    /// <returns></returns>
    public static async Task<APIResult> JdParseAsync(string content, string ip, string oaid)
    {
        // Same filtering and pool lookup as TaobaoParseAsync, but without the OtherPlatform check;
        // the account comes from JdPoolCore.
        var ret = JdUnionPlus.GetFormattedObject(content, ip, oaid);
        content = content.UrlDecode();
        ret.rawContent = content;
        // httpCode becomes Fail only in the general catch. Filtered requests, missing accounts,
        // timeouts and a parse that sets success to false all keep Success.
        var httpCode = APIResultCodeEnum.Success;
        try
        {
            if (JdUnionPlus.ShouldIgnoreRequest(ip, oaid, out string? errMsg))
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = errMsg;
                TkLogCore.ParseLogAsync(ret);
                // Early exits return the whole ret object rather than the projection used at the
                // end, so their response shape differs from that of a completed parse.
                return new(ret);
            }

            var jd = JdPoolCore.GetOne();
            if (jd == null)
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = "没有匹配账号";
                TkLogCore.ParseLogAsync(ret);
                return new(ret);
            }

            // As in TaobaoParseAsync, ret is replaced by whatever the helper returns.
            ret = await JdUnionPlus.JdParseAsync(jd, content, ret);
        }
        catch (Exception ex) when (ex.Message.Contains("A task was canceled"))
        {
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "请求超时";
        }
        catch (Exception ex)
        {
            httpCode = APIResultCodeEnum.Fail;
            new LoggerLibrary("unionParse", "jd_error")
                .Info(ip, oaid)
                .Info(content)
                .Info(ex.Message, ex.StackTrace)
                .Save();
            NotifyCore.Notify(new NotifyMessage
            {
                message = $"【转链异常JD】\n{content}\n\n{ex.Message}\n{ex.StackTrace}",
                priority = NotifyMessagePriority.critical,
                tags = ["red_circle"]
            });

            ret.success = false;
            // Here and in DyParseAsync, the catch message differs from the early-exit one, so
            // clients can tell an internal error from a skipped conversion.
            ret.message = "内部错误";
            ret.reason = "转链接口异常";
        }

        TkLogCore.ParseLogAsync(ret);

        // Of the item fields, only itemId is returned, and the httpCode set above decides the
        // result code.
        return new(
            new
            {
                ret.success,
                message = ret.message,
                link_type = ret.link_type.ToString(),
                channel = ret.channel.ToString(),
                channel2 = ret.channel_type,
                itemId = ret.itemId,
                shortLinkurl = ret.shortLinkurl,
                deeplink_url = ret.deeplink_url,
            },
            httpCode
        );
    }

    /// <summary>
    /// 抖音转链
    /// </summary>
    /// <param name="content"></param>
    /// <param name="ip"></param>
    /// <param name="oaid"></param>
    /// <returns></returns>
    public static async Task<APIResult> DyParseAsync(string content, string ip, string oaid)
    {
        // Same steps as JdParseAsync, with DyUnionPlus for filtering and parsing and
        // PangolinPoolCore for the account.
        var ret = DyUnionPlus.GetFormattedObject(content, ip, oaid);
        content = content.UrlDecode();
        ret.rawContent = content;
        var httpCode = APIResultCodeEnum.Success;
        try
        {
            if (DyUnionPlus.ShouldIgnoreRequest(ip, oaid, out string? errMsg))
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = errMsg;
                TkLogCore.ParseLogAsync(ret);
                return new(ret);
            }

            var dy = PangolinPoolCore.GetOne();
            if (dy == null)
            {
                ret.success = false;
                ret.message = "放弃转链";
                ret.reason = "没有匹配账号";
                TkLogCore.ParseLogAsync(ret);
                return new(ret);
            }

            ret = await DyUnionPlus.DyParseAsync(dy, content, ret);
        }
        catch (Exception ex) when (ex.Message.Contains("A task was canceled"))
        {
            ret.success = false;
            ret.message = "放弃转链";
            ret.reason = "请求超时";
        }
        catch (Exception ex)
        {
            httpCode = APIResultCodeEnum.Fail;
            new LoggerLibrary("unionParse", "dy_error")
                .Info(ip, oaid)
                .Info(content)
                .Info(ex.Message, ex.StackTrace)
                .Save();
            NotifyCore.Notify(new NotifyMessage
            {
                message = $"【转链异常DY】\n{content}\n\n{ex.Message}\n{ex.StackTrace}",
                priority = NotifyMessagePriority.critical,
                tags = ["red_circle"]
            });

            ret.success = false;
            ret.message = "内部错误";
            ret.reason = "转链接口异常";
        }

        TkLogCore.ParseLogAsync(ret);

        // This response also echoes rawContent (the decoded input) and taoToken, which the
        // JdParseAsync response leaves out.
        return new(
            new
            {
                ret.success,
                message = ret.message,
                link_type = ret.link_type.ToString(),
                channel = ret.channel.ToString(),
                rawContent = ret.rawContent,
                taoToken = ret.taoToken,
                channel2 = ret.channel_type,
                title = ret.title,
                shortLinkurl = ret.shortLinkurl,
                deeplink_url = ret.deeplink_url,
            },
            httpCode
        );
    }
}
