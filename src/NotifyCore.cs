using System.Net.Http.Json;
using System.Text.Json;

using dodohold.core;

namespace obrifen.core;

/// <summary>
/// 消息推送
/// </summary>
public class NotifyCore
{
    /// <summary>
    /// One client serves every push, and the 10 s timeout bounds how long a push blocks the calling
    /// thread.
    /// </summary>
    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(10) };

    /// <summary>
    /// 推送到 Notify:Url
    /// </summary>
    public static void Notify(NotifyMessage message) => Post(AppSettings.Get("Notify:Url"), message);

    /// <summary>
    /// 推送到 Notify:AnPushUrl
    /// </summary>
    public static void AnPushNotify(string title, string content) =>
        Post(AppSettings.Get("Notify:AnPushUrl"), new { title, content });

    /// <summary>
    /// 推送失败只记日志，不影响调用方
    /// </summary>
    private static void Post(string url, object body)
    {
        try
        {
            // This waits synchronously, and a non-2xx answer throws, so it is logged like a
            // network error.
            _http.PostAsJsonAsync(url, body).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }
        catch (Exception ex)
        {
            new LoggerLibrary("notify", "push_error")
                .Info(url, JsonSerializer.Serialize(body))
                .Info(ex.Message)
                .Save();
        }
    }
}
