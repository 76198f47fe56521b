namespace obrifen.core;

/// <summary>
/// 推送消息
/// </summary>
public class NotifyMessage
{
    /// <summary>
    /// The lower-case property names are the JSON field names that PostAsJsonAsync sends.
    /// </summary>
    public string message { get; set; } = string.Empty;

    public NotifyMessagePriority priority { get; set; } = NotifyMessagePriority.High;

    public string[] tags { get; set; } = [];
}
