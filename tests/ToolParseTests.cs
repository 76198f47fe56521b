using System.Net;
using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class ToolParseTests(Service service)
{
    [Fact]
    public async Task MeetingInvitationConverts()
    {
        // The meeting number loses its dashes, so 123-456-789 becomes meeting_code=123456789.
        var (status, data, oaid) = await service.Parse("wemeet", "张三邀请您参加腾讯会议\n会议号：123-456-789\n点击链接入会：https://meeting.tencent.com/dm/AbCdEf");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("https://meeting.tencent.com/dm/AbCdEf", data.GetProperty("shortLinkurl").GetString());
        Assert.Equal("wemeet://page/inmeeting?meeting_code=123456789", data.GetProperty("deeplink_url").GetString());
        Assert.Equal("wemeet://page/inmeeting?meeting_code=123456789", (string)Service.LogRow("tool_parse_data", oaid).deeplink_url);

        (_, data, _) = await service.Parse("wemeet", "入会：https://meeting.tencent.com/dm/AbCdEf");
        // Without a meeting number, the deeplink falls back to the escaped link as url.
        Assert.Equal("wemeet://page/inmeeting?url=https%3A%2F%2Fmeeting.tencent.com%2Fdm%2FAbCdEf", data.GetProperty("deeplink_url").GetString());
    }

    [Fact]
    public async Task PanShareConverts()
    {
        var (status, data, oaid) = await service.Parse("bdpan", "链接: https://pan.baidu.com/s/1AbC-xyz 提取码: 8k2m 复制这段内容打开百度网盘");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("https://pan.baidu.com/s/1AbC-xyz?pwd=8k2m", data.GetProperty("shortLinkurl").GetString());
        Assert.Equal("baiduyun://open?url=https%3A%2F%2Fpan.baidu.com%2Fs%2F1AbC-xyz%3Fpwd%3D8k2m", data.GetProperty("deeplink_url").GetString());
        Assert.True(Service.LogRow("tool_parse_data", oaid).success);
    }

    [Theory]
    [InlineData("wemeet")]
    [InlineData("bdpan")]
    public async Task UnrecognisedTextFails(string channel)
    {
        // Text with no link or code gives 500 and 放弃转链 on both channels.
        var (status, data, oaid) = await service.Parse(channel, "今天天气不错 12345");
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("放弃转链", data.GetProperty("message").GetString());
        Assert.False(Service.LogRow("tool_parse_data", oaid).success);
    }
}
