namespace obrifen.core;

/// <summary>
/// 推送消息
/// </summary>
public class NifyMessage
{
    public string message { get; set; } = string.Empty;

    public NifyMessagePriority priority { get; set; } = NifyMessagePriority.High;

    public string[] tags { get; set; } = [];
}
