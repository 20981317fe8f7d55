/// <summary>
/// 操作事件 (范围50000-59999)
/// </summary>
public enum AiInputEvent
{
    /// <summary>
    /// 无 (范围50000-51000）
    /// </summary>
    NoneStart = 50000,  
}
