/// <summary>
/// 逻辑事件 (范围20000-29999)
/// </summary>
public enum DataEvent
{ 
    /// <summary>
    /// 无
    /// </summary>
    None = 20000,
}
