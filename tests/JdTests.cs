using System.Net;
using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class JdTests(Service service)
{
    private const string Item = "好物推荐 https://item.jd.com/100012043978.html";

    /// <summary>
    /// Leaves exactly one jd_pool row, with fixed unionid and site_id, so a parse can only use it.
    /// </summary>
    private static string Account(string appKey)
    {
        var name = Service.NewName("jd-");
        Service.Db("DELETE FROM jd_pool; INSERT INTO jd_pool (name, unionid, site_id, app_key, app_secret) " +
                   "VALUES (@name, '1001', '2002', @appKey, 'secret')", new { name, appKey });
        JdPoolCore.Refresh();
        return name;
    }

    [Fact]
    public async Task ItemLinkConverts()
    {
        var name = Account("key");

        var (status, data, oaid) = await service.Parse("jd", Item);

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.True(data.GetProperty("success").GetBoolean());
        // The item id is the number in the item.jd.com path.
        Assert.Equal("100012043978", data.GetProperty("itemId").GetString());
        var shortLink = data.GetProperty("shortLinkurl").GetString()!;
        Assert.StartsWith("https://u.jd.com/", shortLink);
        // The deeplink wraps the short link in escaped JSON:
        // {"category":"jump","des":"m","url":"<short link>"}.
        Assert.Equal("openapp.jdmobile://virtual?params=" + Uri.EscapeDataString($"{{\"category\":\"jump\",\"des\":\"m\",\"url\":\"{shortLink}\"}}"),
                     data.GetProperty("deeplink_url").GetString());
        var row = Service.LogRow("jd_data", oaid);
        Assert.True(row.success);
        Assert.Equal(name, (string)row.accountName);
    }

    [Fact]
    public async Task RefusalsAreAnsweredAndLogged()
    {
        Account("key");
        // Text without a link still reaches the union API with an empty materialId, and its
        // refusal becomes the logged reason.
        var (_, data, oaid) = await service.Parse("jd", "没有链接的文字");
        Assert.False(data.GetProperty("success").GetBoolean());
        Assert.Equal("materialId 不能为空", (string)Service.LogRow("jd_data", oaid).reason);

        // With every row disabled, no account matches.
        Service.Db("UPDATE jd_pool SET status=0");
        JdPoolCore.Refresh();
        (_, _, oaid) = await service.Parse("jd", Item);
        Assert.Equal("没有匹配账号", (string)Service.LogRow("jd_data", oaid).reason);

        // An empty app_key is refused with app_key 无效, and the account must then be set to status
        // 0 and pushed as 禁用.
        var name = Account("");
        (_, _, oaid) = await service.Parse("jd", Item);
        Assert.Equal("app_key 无效", (string)Service.LogRow("jd_data", oaid).reason);
        Assert.Equal(0, Service.One<int>("SELECT status FROM jd_pool WHERE name=@name", new { name }));
        Assert.Contains(await Service.Pushes("notify", "message"), message => message == $"【京东账号:{name}】禁用");
    }
}
