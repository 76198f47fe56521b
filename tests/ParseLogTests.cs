using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class ParseLogTests(Service service)
{
    [Fact]
    public async Task FailingServiceIsLoggedToFileAndPushed()
    {
        Service.Db("DELETE FROM tk_pool; DELETE FROM veapi_pool;" +
                   "INSERT INTO veapi_pool (name, `key`) VALUES ('ve', 'key');" +
                   "INSERT INTO tk_pool (name, api_id, end_point) VALUES ('tb', LAST_INSERT_ID(), @url)",
                   new { url = Service.StandIn + "/nowhere" });
        TkPoolCore.Refresh();
        VeapiPoolCore.Refresh();

        // An empty channel goes to the Taobao conversion.
        var (_, data, oaid) = await service.Parse("", "https://item.taobao.com/item.htm?id=42");

        Assert.False(data.GetProperty("success").GetBoolean());
        var row = Service.LogRow("tk_data", oaid);
        Assert.Equal("转链接口异常", (string)row.reason);
        Assert.True(row.elapsedTime >= 0);
        // The failure must also reach the dated tb_error file under logs/unionParse, carrying the
        // oaid.
        var log = Path.Combine(AppContext.BaseDirectory, "logs", "unionParse", $"tb_error_{DateTime.Now:yyyyMMdd}.log");
        Assert.Contains(oaid, File.ReadAllText(log));
        Assert.Contains(await Service.Pushes("notify", "message"), message => message.StartsWith("【转链异常TB】") && message.Contains("id=42"));
    }
}
