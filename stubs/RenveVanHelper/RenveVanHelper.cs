// Stand-in for the publisher's RenveVanHelper analytics SDK: every event is written to the log with its parameters.
using System;
using UnityEngine;

public static class RenveVanHelper
{
    public enum ADS_FAILED
    {
        None,
        NotReady,
        NetworkNotReachable,
        Cooldown,
        UserCancel
    }

    public static void Init(string appId, string appKey) => Log("Init", appId, appKey);

    public static void TriggerAppStartEvent() => Log("TriggerAppStartEvent");

    public static void LevelStart(Enum type) => Log("LevelStart", type);

    public static void LevelEnd(Enum type) => Log("LevelEnd", type);

    public static void Track(string eventName, params object[] param) => Log("Track " + eventName, param);

    public static void TrackADS(string adType, int action, int placement, ADS_FAILED failed) => Log("TrackADS", adType, action, placement, failed);

    static void Log(string name, params object[] args) => Debug.Log("RenveVanHelper " + name + ": " + string.Join(", ", args));
}
