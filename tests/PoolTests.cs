using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class PoolTests
{
    [Fact]
    public async Task DisabledAccountLeavesThePoolAndIsPushed()
    {
        var name = Service.NewName("jd-");
        Service.Db("INSERT INTO jd_pool (name, app_key) VALUES (@name, 'key')", new { name });
        JdPoolCore.Refresh();
        Assert.Contains(JdPoolCore.List()!, account => account.name == name);

        JdPoolCore.Disabled(name);

        Assert.DoesNotContain(JdPoolCore.List()!, account => account.name == name);
        Assert.DoesNotContain(RedisHelper.Get<List<JdPoolDTO>>("cache:jd_pool"), account => account.name == name);
        Assert.Equal(0, Service.One<int>("SELECT status FROM jd_pool WHERE name=@name", new { name }));
        Assert.Contains(await Service.Pushes("notify", "message"), message => message == $"【京东账号:{name}】禁用");
    }
}
