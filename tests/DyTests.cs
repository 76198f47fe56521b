using System.Net;
using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class DyTests(Service service)
{
    private const string Share = "7.43 复制打开抖音，看看【好物】 https://v.douyin.com/iRabcdE/ 长按复制此条消息";

    /// <summary>
    /// Leaves exactly one pangolin_pool row, so a parse can only use this account.
    /// </summary>
    private static string Account(string appKey)
    {
        var name = Service.NewName("dy-");
        Service.Db("DELETE FROM pangolin_pool; INSERT INTO pangolin_pool (name, app_key, app_secret) " +
                   "VALUES (@name, @appKey, 'secret')", new { name, appKey });
        PangolinPoolCore.Refresh();
        return name;
    }

    [Fact]
    public async Task ShareTextConverts()
    {
        var name = Account("key");

        var (status, data, oaid) = await service.Parse("dy", Share);

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.True(data.GetProperty("success").GetBoolean());
        var shortLink = data.GetProperty("shortLinkurl").GetString()!;
        Assert.StartsWith("https://v.douyin.com/", shortLink);
        // The promotion id is the path segment of the v.douyin.com share link.
        Assert.Equal("snssdk1128://ec_goods_detail?promotion_id=iRabcdE", data.GetProperty("deeplink_url").GetString());
        Assert.EndsWith(shortLink, data.GetProperty("taoToken").GetString());
        var row = Service.LogRow("dy_data", oaid);
        Assert.True(row.success);
        Assert.Equal(name, (string)row.accountName);
    }

    [Fact]
    public async Task RefusalsAreAnsweredAndLogged()
    {
        // Disabling every row leaves no account, which is logged as 没有匹配账号.
        Service.Db("UPDATE pangolin_pool SET status=0");
        PangolinPoolCore.Refresh();
        var (_, data, oaid) = await service.Parse("dy", Share);
        Assert.False(data.GetProperty("success").GetBoolean());
        Assert.Equal("没有匹配账号", (string)Service.LogRow("dy_data", oaid).reason);

        // An empty app key is refused with app_id 无效, and the account must then drop to status 0
        // and be pushed as 调用异常.
        var name = Account("");
        (_, _, oaid) = await service.Parse("dy", Share);
        Assert.Equal("app_id 无效", (string)Service.LogRow("dy_data", oaid).reason);
        Assert.Equal(0, Service.One<int>("SELECT status FROM pangolin_pool WHERE name=@name", new { name }));
        Assert.Contains(await Service.Pushes("notify", "message"), message => message == $"【穿山甲:{name}】调用异常");
    }
}
