using System.Net;
using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class TaobaoTests(Service service)
{
    private const string Item = "https://item.taobao.com/item.htm?id=123456";

    /// <summary>
    /// One active tk_pool account whose veapi credentials carry this key.
    /// </summary>
    private static string Account(string vekey)
    {
        var name = Service.NewName("ve-");
        // Clears both pools, and LAST_INSERT_ID ties tk_pool.api_id to the veapi_pool row just
        // inserted.
        Service.Db("DELETE FROM tk_pool; DELETE FROM veapi_pool;" +
                   "INSERT INTO veapi_pool (name, `key`, sessionKey) VALUES (@name, @vekey, 'session');" +
                   "INSERT INTO tk_pool (name, refpid, api_id, end_point) VALUES ('tb', 'mm_1_2_3', LAST_INSERT_ID(), @url)",
                   new { name, vekey, url = Service.StandIn + "/veapi/convert" });
        TkPoolCore.Refresh();
        VeapiPoolCore.Refresh();
        return name;
    }

    [Fact]
    public async Task ItemLinkConverts()
    {
        Account("vekey");

        var (status, data, oaid) = await service.Parse("", Item);

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.True(data.GetProperty("success").GetBoolean());
        Assert.Equal("123456", data.GetProperty("num_iid").GetString());
        Assert.StartsWith("https://s.click.taobao.com/", data.GetProperty("shortLinkurl").GetString());
        // The deeplink is tbopen with the escaped s.click link as h5Url.
        Assert.StartsWith("tbopen://m.taobao.com/tbopen/index.html?h5Url=https%3A%2F%2Fs.click.taobao.com", data.GetProperty("deeplink_url").GetString());
        Assert.Matches("^￥.+￥$", data.GetProperty("taoToken").GetString());
        var row = Service.LogRow("tk_data", oaid);
        Assert.True(row.success);
        Assert.Equal("tb", (string)row.accountName);
        // rawContent2 keeps the union API's answer, item_id included.
        Assert.Contains("\"item_id\":\"123456\"", (string)row.rawContent2);
    }

    [Fact]
    public async Task RefusalsAreAnsweredAndLogged()
    {
        Account("vekey");
        // A JD link on the Taobao channel is refused with 500 and 平台错误.
        var (status, _, oaid) = await service.Parse("", "https://item.jd.com/100012043978.html");
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("平台错误", (string)Service.LogRow("tk_data", oaid).reason);

        // At 100 every conversion is dropped, and finally puts 0 back so later tests still
        // convert.
        Service.Db("UPDATE tk_config SET ignorePercentage=100");
        try
        {
            (_, var data, oaid) = await service.Parse("", Item);
            Assert.Equal("放弃转链", data.GetProperty("message").GetString());
            Assert.StartsWith("按比例放弃转链", (string)Service.LogRow("tk_data", oaid).reason);
        }
        finally
        {
            Service.Db("UPDATE tk_config SET ignorePercentage=0");
        }

        // With every tk_pool row disabled, no account matches.
        Service.Db("UPDATE tk_pool SET status=0");
        TkPoolCore.Refresh();
        (_, _, oaid) = await service.Parse("", Item);
        Assert.Equal("没有匹配账号", (string)Service.LogRow("tk_data", oaid).reason);

        // An empty vekey is refused with vekey 无效, and the veapi_pool row must drop to status 0
        // with cookie 掉线 sent to both push services.
        var veapi = Account("");
        (_, _, oaid) = await service.Parse("", Item);
        Assert.Equal("vekey 无效", (string)Service.LogRow("tk_data", oaid).reason);
        Assert.Equal(0, Service.One<int>("SELECT status FROM veapi_pool WHERE name=@veapi", new { veapi }));
        Assert.Contains(await Service.Pushes("notify", "message"), message => message == $"【veapi:{veapi}】cookie 掉线");
        Assert.Contains(await Service.Pushes("anpush", "content"), content => content == $"【veapi:{veapi}】cookie 掉线");
    }
}
