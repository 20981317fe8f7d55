/// <summary>
/// 网络服务事件
/// </summary>
public enum NetEvent
{
    /// <summary>
    /// 创建用户数据事件
    /// </summary>
    CreatePlayerDatas = 1000, //创建玩家数据
}
