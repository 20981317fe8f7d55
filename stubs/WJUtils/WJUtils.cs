// Stand-in for the publisher's WJUtils native SDK: ads are ready and shown and closed at once, other services only log; CallAction_Retstr answers from Answers (empty by default).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WJUtils
{
    public enum ChartboostLocation
    {
        LevelComplete
    }

    // RAGEROAD_ADS_READY=0 starts a run with no ad ready.
    public static bool AdsReady = Environment.GetEnvironmentVariable("RAGEROAD_ADS_READY") != "0";
    public static readonly Dictionary<int, string> Answers = new Dictionary<int, string>();

    static readonly HashSet<string> _unlocked = new HashSet<string>();
    static bool _adsRemoved, _bannerVisible;

    public static event Action onInterstitialStart, onInterstitialStop, OnFeedListStart, OnFeedListStop;
    public static event Action<string, int> OnGetFreeRewardVideoStart, OnGetFreeRewardVideoClose;
    public static event Action<int> onAdsClick;

    public static bool IsInterstitialReady() => AdsReady;

    public static bool IsGetFreeRewardVideoReady(bool isRewarded, string key) => AdsReady;

    public static bool IsGetFreeUnlocked(string key) => _unlocked.Contains(key);

    public static void PlayGetFreeRewardVideo(string key, bool rewarded)
    {
        Log("PlayGetFreeRewardVideo", key, rewarded);
        _unlocked.Add(key);
        OnGetFreeRewardVideoStart?.Invoke(key, 1);
        OnGetFreeRewardVideoClose?.Invoke(key, 1);
    }

    public static void CallAction_Void(int action, string param)
    {
        Log("CallAction_Void", action, param);
        if (action == 31 && AdsReady && !_adsRemoved)
        {
            onInterstitialStart?.Invoke();
            onInterstitialStop?.Invoke();
        }
    }

    public static string CallAction_Retstr(int action, string param)
    {
        Log("CallAction_Retstr", action, param);
        return Answers.TryGetValue(action, out string s) ? s : "";
    }

    public static void ShowAds(string key, char type, int width, int height)
    {
        Log("ShowAds", type, width, height);
        _bannerVisible = !_adsRemoved;
    }

    public static void HideAds()
    {
        Log("HideAds");
        _bannerVisible = false;
    }

    public static void RemoveAds()
    {
        Log("RemoveAds");
        _bannerVisible = false;
    }

    public static bool IsAdsReallyVisible() => _bannerVisible;

    public static Vector2 GetAdsRealSize(char type) => Vector2.zero;

    public static void SetAdsRemoved(bool removed) => _adsRemoved = removed;

    public static bool IsAdsRemoved() => _adsRemoved;

    public static bool IsNetworkAvailable() => Application.internetReachability != NetworkReachability.NotReachable;

    public static bool IsAndroidNotchSupport() => false;

    public static string GetChannelName() => "";

    public static string GetDeviceUID() => Environment.MachineName;

    public static void PlayUIImpactFeedback(int type) => Log("PlayUIImpactFeedback", type);

    public static void OpenURL(string url, bool inApp) => Log("OpenURL", url, inApp);

    public static void SendEMail(string to, string subject, string body, string attachment) => Log("SendEMail", to, subject, body);

    public static void ShowMessageBox(string message) => Log("ShowMessageBox", message);

    public static void FirstTimeRating(string title, string message, string url) => Log("FirstTimeRating", title, message, url);

    public static void RegisterNotification() => Log("RegisterNotification");

    static void Log(string name, params object[] args) => Debug.Log("WJUtils " + name + ": " + string.Join(", ", args));
}
