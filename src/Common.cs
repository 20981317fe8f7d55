/*
 * Static helpers that hold the store and rating constants and wrap WJUtils calls for banners,
 * interstitials, the one-time rating prompt, notification registration and channel checks. Their
 * only state is the last banner position and a counter that shows an interstitial on every third
 * ShowChartBoost call.
 */
using UnityEngine;

public class Common
{
	// basic constants used in this game
	public const string PACKAGE_NAME = "com.dorbetix.roadracing.mi";
	public const string DESCRIPTION_NAME = "公路大逃杀";

	public const string THIS_APP_ID = "";
	public const string THIS_APP_STORE_URL = "market://details?id=com.dorbetix.roadracing.mi";
	public const string THIS_APP_STORE_URL_LONG = "market://details?id=com.dorbetix.roadracing.mi";

	public const string RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
	public const string RATE_URL = "market://details?id=com.dorbetix.roadracing.mi";

	//广告位置
	public enum AdsPosition
	{
		Top,
		Bottom
	}

	static AdsPosition s_lastAdPos = AdsPosition.Bottom;
	static int s_chartBoostCount = 0;
	
	// 去除广告状态
	public static bool IsAdsRemoved ()
	{
        // Always returns false, so every ads-removed guard that calls it lets the ad through.
        return false;
	}

	public static void ShowBanner(AdsPosition adPos)
	{	
		if (IsAdsRemoved ()) {
			return;
		}

		s_lastAdPos = adPos;

		// Top and Bottom differ only in the height value handed to WJUtils.ShowAds.
		int width = -2;
		int height = (adPos == AdsPosition.Bottom) ? -2 : -1 ;
		
		WJUtils.ShowAds("", '5', width, height);
	}

	public static AdsPosition GetAdsLastPos()
	{
		return s_lastAdPos;
	}

	public static Vector2 GetAdsRealSize(){
		if(IsAdsRemoved())
		{
			return Vector2.zero;
		}

		return WJUtils.GetAdsRealSize('5');
	}

	public static bool IsAdsReallyVisible()
	{
		return WJUtils.IsAdsReallyVisible();
	}

	public static void ShowChartBoost (bool forceCount = false, bool forceShow = false, WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete)
	{
        
		ChartBoostAddCounter ();
		ChartBoostCheckCounterAndShow (forceCount, forceShow, location);
	}

	public static void ChartBoostAddCounter ()
	{
		s_chartBoostCount++;
	}

	public static void ChartBoostCheckCounterAndShow (bool forceCount = false, bool forceShow = false, WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete)
	{
		if (WJUtils.IsAdsRemoved () && forceShow == false) {
			return;
		}
				
		// Unforced, calls 1 and 2 do nothing, and call 3 shows and resets the count to 0. The
		// early return for removed ads skips the reset, so the count can pass 3, after which only
		// a forced call shows and resets it.
		if (s_chartBoostCount == 3 | forceCount == true | forceShow == true) {
			Debug.Log("show chart boost integration.");
			WJUtils.CallAction_Void(31, "");
			
			s_chartBoostCount = 0;
		}
	}
	
	public static void ShowInterstitial()
	{
		if (IsAdsRemoved ()) {
			return;
		}
		
		if(WJUtils.IsInterstitialReady())
		{
			WJUtils.CallAction_Void(31, "");
		}
	}

	public static bool IsAuditPackage(){
		return false;
	}

	public static bool IsIapDisabled(){
		return true;
	}

	public static bool IsDomesticAdPackage(){
		return true;
	}

	public static bool ShowFirstTimeRate()
	{
		// The flag is saved right away, so the prompt appears at most once while the stored value
		// stays 1; true means it was shown by this call. ShowNotification follows the same pattern
		// with its own key.
		if(PlayerPrefs.GetInt ("first_rate_show",0) == 0)
		{
			Debug.Log("<color=red>评价窗口</color>");
			WJUtils.FirstTimeRating("", RATE_MESSAGE, RATE_URL);
			PlayerPrefs.SetInt ("first_rate_show", 1);
			PlayerPrefs.Save();
			return true;
		}
		
		return false;
	}

	public static bool ShowNotification()
	{
		if(PlayerPrefs.GetInt ("RegisterNotification",0) == 0)
		{
			Debug.Log("<color=red>通知消息</color>");
			WJUtils.RegisterNotification();

			PlayerPrefs.SetInt ("RegisterNotification", 1);
			PlayerPrefs.Save();

			return true;
		}

		return false;
	}


    public static bool IsFeedListEnabled()
    {
        // Compares the channel name exactly, case included, against five fixed names, asking
        // WJUtils for it anew each time.
        return WJUtils.GetChannelName() == "TOUTIAO" ||
                WJUtils.GetChannelName() == "TAPTAP" ||
                WJUtils.GetChannelName() == "MD_TOUTIAO" ||
                WJUtils.GetChannelName() == "MD_TAPTAP" ||
                WJUtils.GetChannelName() == "MD_TOUTIAO_EXT";
    }
}
