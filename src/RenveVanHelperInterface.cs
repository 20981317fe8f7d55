/*
 * Static front over RenveVanHelper for analytics: Init sets it up and fires the app-start event,
 * the level and Track methods forward events, and two getters read the current stage.
 */
using UnityEngine;

public class RenveVanHelperInterface
{
    public enum LevelStartType
    {
        FromHome = 1,
    }

    public const string MT_EVENT_LEVELSTART = "levelStart";
    public const string MT_EVENT_LEVELEND = "levelEnd";

    public enum LevelEndType
    {
        Faild = 0,
        Success = 1,
        BackHome = 2
    }

    public static void Init(string appId, string appKey)
    {
        RenveVanHelper.Init(appId, appKey);
        // Runs after RenveVanHelper.Init so the start event is sent only once the helper is set up.
        RenveVanHelper.TriggerAppStartEvent();
    }

    public static int GetMaxUnlockLevelId()
    {
        // Both getters read the same NowStageId key and return 1001 when it was never saved.
        return PlayerPrefs.GetInt("NowStageId", 1001);
    }

    public static int GetPlayingLevelID()
    {
        return PlayerPrefs.GetInt("NowStageId", 1001);
    }

    public static void LevelStart(LevelStartType type)
    {
        RenveVanHelper.LevelStart(type);
    }
    public static void LevelEnd(LevelEndType type)
    {
        RenveVanHelper.LevelEnd(type);
    }

    public static void Track(string mt_event_name, params object[] param)
    {
        RenveVanHelper.Track(mt_event_name, param);
    }
}
