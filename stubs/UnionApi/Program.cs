// Stand-in for the outside services that the conversions call: veapi (Taobao), the JD union open API,
// the Pangolin Douyin API and the push services. Each answer is computed from the request; an empty
// account key is refused; pushes are recorded and listed on GET /push/{kind}.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

var app = WebApplication.CreateBuilder(args).Build();
var pushes = new ConcurrentDictionary<string, ConcurrentQueue<JsonElement>>();

static string Hash(params string?[] parts) =>
    Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(string.Join("|", parts)))).ToLowerInvariant();

app.MapGet("/veapi/convert", (string? vekey, string? session, string? pid, string? para) =>
{
    if (string.IsNullOrEmpty(vekey)) return Results.Json(new { error = "-1", msg = "vekey 无效" });
    var itemId = Regex.Match(para ?? "", @"[?&]id=(\d+)").Groups[1].Value;
    if (itemId == "") return Results.Json(new { error = "1", msg = "未识别到商品" });
    var hash = Hash(itemId, pid);
    var tpwd = $"￥{hash[8..19]}￥";
    return Results.Json(new
    {
        error = "0",
        data = new
        {
            item_id = itemId,
            coupon_click_url = $"https://s.click.taobao.com/t?e={hash}&pid={pid}",
            short_url = $"https://s.click.taobao.com/{hash[..8]}",
            tpwd,
            tpwd_text = $"{tpwd} 打开手机淘宝 https://s.click.taobao.com/{hash[..8]}",
        },
    });
});

app.MapPost("/jd/routerjson", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (string.IsNullOrEmpty(form["app_key"])) return Results.Json(new { error_response = new { code = "19", zh_desc = "app_key 无效" } });
    var req = JsonDocument.Parse(form["360buy_param_json"].ToString()).RootElement.GetProperty("promotionCodeReq");
    var materialId = req.GetProperty("materialId").GetString();
    object getResult = string.IsNullOrEmpty(materialId)
        ? new { code = 2001, message = "materialId 不能为空" }
        : new { code = 200, message = "success", data = new { shortURL = "https://u.jd.com/" + Hash(materialId, req.GetProperty("unionId").GetString())[..7] } };
    return Results.Json(new { jd_union_open_promotion_byunionid_get_responce = new { code = "0", getResult } });
});

app.MapPost("/pangolin/product/link", (JsonElement body) =>
{
    var appId = body.GetProperty("app_id").GetString();
    if (string.IsNullOrEmpty(appId)) return Results.Json(new { code = 10001, desc = "app_id 无效" });
    var url = JsonDocument.Parse(body.GetProperty("data").GetString()!).RootElement.GetProperty("product_url").GetString() ?? "";
    var match = Regex.Match(url, @"[?&]id=(\d+)|douyin\.com/(\w+)/?$");
    if (!match.Success) return Results.Json(new { code = 20001, desc = "未识别到商品链接" });
    var productId = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
    var shareLink = $"https://v.douyin.com/{Hash(productId, appId)[..8]}/";
    return Results.Json(new
    {
        code = 0,
        desc = "success",
        data = new
        {
            share_link = shareLink,
            dy_deeplink = $"snssdk1128://ec_goods_detail?promotion_id={productId}",
            dy_password = $"{Hash(productId)[..4]} 复制打开抖音，看看商品 {shareLink}",
        },
    });
});

app.MapPost("/push/{kind}", (string kind, JsonElement body) =>
{
    pushes.GetOrAdd(kind, _ => new()).Enqueue(body);
    return Results.Ok();
});
app.MapGet("/push/{kind}", (string kind) => pushes.TryGetValue(kind, out var list) ? list.ToArray() : []);

app.Run();
