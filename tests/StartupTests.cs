using System.Net;
using Xunit;

namespace obrifen.core.tests;

[Collection("service")]
public class StartupTests(Service service)
{
    [Fact]
    public async Task OnlyTheApiTokenReachesTheConversion()
    {
        var url = "/api/union/parse?channel=wemeet&content=hello";
        var anonymous = service.Factory.CreateClient();
        // A request with no token header is refused.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync(url)).StatusCode);

        anonymous.DefaultRequestHeaders.Add("token", "dev-app-token");
        // A token other than Tokens:API is refused as well.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync(url)).StatusCode);

        var answer = await service.Client.GetAsync(url);
        // Once authorised, wemeet text without a link fails with 500 while the body still says
        // success false.
        Assert.Equal(HttpStatusCode.InternalServerError, answer.StatusCode);
        Assert.Contains("\"success\":false", await answer.Content.ReadAsStringAsync());
    }
}
