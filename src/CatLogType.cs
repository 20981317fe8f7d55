/// <summary>
/// Integer codes for two report kinds: timed reports (1) and event reports (2).
/// </summary>
public class CatLogType
{
    //计时上报
    public const int CatTimer = 1;
    //事件上报
    public const int CatEvent = 2;
}
