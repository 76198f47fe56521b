namespace obrifen.core;

/// <summary>
/// 推送消息优先级
/// </summary>
public enum NotifyMessagePriority
{
    /// <summary>
    /// PostAsJsonAsync writes these as their numbers, 4 and 5, not as names.
    /// </summary>
    High = 4,
    critical = 5,
}
