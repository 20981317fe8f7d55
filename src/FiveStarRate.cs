/*
 * Shows a five-star review prompt that scales in, lets the player open the store page and, after a
 * countdown, dismiss it. IsShowRate decides eligibility from a session flag, a saved PlayerPrefs
 * flag and a JSON config returned by a platform call. After the open button sets isopen,
 * OnApplicationPause measures time spent in the background against a saved timestamp and grants
 * the reward when it is long enough.
 */
using DG.Tweening;
using EvtaLio.Framework;
using TORVILOR.MODULE.FiveStarsRate;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//五星评论
public class FiveStarRate : MonoBehaviour {
    const int RewardNum = 300;//奖励金币数
    public Image GoldImg;
    public Button close;
    public Button open;
    public Text jiangliNum;
    RewardModel data;

    private void OnEnable()
    {
        jiangliNum.text = RewardNum.ToString();
        transform.localScale = Vector3.zero;
        close.transform.localScale = Vector3.zero;
        StartCoroutine(CheckShow());
    }
    private const string RATE_KEY = "Is_Reviewed_Store";
    /// <summary>
    /// Static, so once the player closes the prompt no instance of it shows again for the rest of
    /// the app session.
    /// </summary>
    private static bool HasClose = false;
    IEnumerator CheckShow()
    {
        if (!IsShowRate())
        {
            Destroy(gameObject);
            yield break;
        } 
        yield return transform.DOScale(Vector3.one, 0.3f).WaitForCompletion();
          
        open.onClick.AddListener(() =>
        {  
            if (WJUtils.IsNetworkAvailable())
            {
                if (IsShowRate())
                {
                    //标记跳转，等收到后台消息，快速打开应用后判断是否跳转完成 
                    isopen = true;
                    WJUtils.OpenURL("market://details?id=com.example.roadracing.mi", false);
                }
            }
            else
            {
                WJUtils.ShowMessageBox("网络未连接");
            }
        });

        // data was filled by the IsShowRate call above; the close button stays hidden and inert
        // for buttCloseCountdown seconds, or 5 when no config was parsed.
        if (data != null)
            yield return new WaitForSeconds(data.buttCloseCountdown);
        else
            yield return new WaitForSeconds(5);

        close.onClick.AddListener(() =>
        {
            transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                HasClose = true;
                Destroy(gameObject);
            });
        });

        close.transform.DOScale(1, 0.5f);
    }

    bool IsShowRate()
    {
        if (HasClose) return false;
        if (PlayerPrefs.GetInt(RATE_KEY, 0) == 1) return false;
        // Re-parses the config on every check, so data always holds the latest values; any parse
        // failure hides the prompt.
        string res = WJUtils.CallAction_Retstr(148, "");
        try
        {

            data = JsonUtility.FromJson<RewardModel>(res);
            return data.ifButtShow;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    #region 跳转计时

    private const string RATE_TIME_KEY = "FiveStartRewardTime";
    private const int REWARD_TIME = 5;

    public void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            OnWillEnterForeground();
        }
        else
        {
            OnEnterBackground();
        }
    }

    //忽略该时间间隔的OnEnterBackground制
    const float gapTimeNoDispose = 1.5f;
    private void OnEnterBackground()
    {
        // An existing timestamp younger than gapTimeNoDispose is kept, so a second background
        // event within 1.5 s does not restart the timer.
        if (DateTime.TryParse(PlayerPrefs.GetString(RATE_TIME_KEY), out DateTime dateTime))
        {
            if ((DateTime.Now - dateTime).TotalSeconds <= gapTimeNoDispose) return;
            PlayerPrefs.SetString(RATE_TIME_KEY, DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString(RATE_TIME_KEY, DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
    }



    bool isopen;
    private void OnWillEnterForeground()
    {
        if (!IsShowRate()) return;

        if (!isopen) return;
        // Example: leaving at 0 s and returning at 7 s rewards; returning at 3 s shows the failure
        // message and clears isopen; returning within 1.5 s is ignored and isopen stays set.
        if (DateTime.TryParse(PlayerPrefs.GetString(RATE_TIME_KEY), out DateTime dateTime))
        {
            var time = (DateTime.Now - dateTime).TotalSeconds;
            if (time >= REWARD_TIME)
            {
                isopen = false;
                // Saving RATE_KEY makes IsShowRate return false from now on, so the prompt never
                // shows again.
                PlayerPrefs.SetInt(RATE_KEY, 1);
                OnFinishRate();
                Destroy(gameObject);
                Debug.Log("===> Reward 5 star rate");
            }
            else
            {
                if (time <= gapTimeNoDispose) return;
                WJUtils.ShowMessageBox("评论失败，请完成五星好评后领取！");
                isopen = false;
            }


        }
    }
    private void OnFinishRate()
    {
        EventSys.Instance.SendEvent(LogicEvent.SDKFiveStarReward, RewardNum);
        WJUtils.ShowMessageBox($"领取成功！钞票+{RewardNum}！");
    }
    #endregion
}
