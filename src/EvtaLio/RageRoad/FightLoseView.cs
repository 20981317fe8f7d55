/*
 * Shows the defeat screen for a fight and turns each button into an event, mostly ad requests. The
 * show event supplies FightData and StageData. OnCreated uses them for the level name, and SetType
 * uses them to choose between the normal and free-trial pages. The trial gun comes from the
 * FreeTrialGunId constant, both for the icon and for the price comparison, and an A/B test flag
 * picks a second controller page. Restart picks its interstitial type from the page currently
 * shown, so it depends on SetType having run.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Fight;

namespace EvtaLio.RageRoad
{
    public class FightLoseView : BaseView
    {
        FightLoseFrame _loseFrame;

        FightData _fightData;

        StageData _stageData;

        /// <summary>
        /// Member names are used as ctlType page names through ToString.
        /// </summary>
        enum LoseType
        {
            normal,
            freeTrial,
            revive
        }

        public FightLoseView()
        {
            PackagePath = "UI";
            packageName = "Fight";
            frameName = "FightLoseFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowFightLose, ShowFightLose);
            EventSys.Instance.AddHandler(ViewEvent.HideFightLose, HideFightLose);
        }

        private void ShowFightLose(object p1, object p2)
        {
            _fightData = p1 as FightData;
            // The second argument is the StageData whose fight count SetType reads.
            _stageData = p2 as StageData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.FightLose);
        }

        private void HideFightLose(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.FightLose);
        }

    
        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _loseFrame = obj as FightLoseFrame;

            _loseFrame.textLv.text = _fightData.StageInfo.Name;

            _loseFrame.btnSkip.onClick.Add(OnClickSkip);
            _loseFrame.btnRestart.onClick.Add(OnClickRestart);
            _loseFrame.btnTrial.onClick.Add(OnClickTrial);
            _loseFrame.btnRevive.onClick.Add(OnClickRevive);
            _loseFrame.btnBack.onClick.Add(OnClickMainMenu);
            // The constant is floored to an int id, which must exist in PlayerGunTableData.Dic.
            int gunId = GameUtil.GetConstantInt(ConstantId.FreeTrialGunId);
            string icon = PlayerGunTableData.Dic[gunId].Icon;
            icon = "Tex/Guns/" + icon;
            _loseFrame.icon.url = icon;

            SetType();
            bool isNew = ABTestMgr.Instance.IsOpenNewGameOverFlowPath();
            // Page "B" when the A/B test enables the new game-over flow, otherwise "A".
            _loseFrame.ctlABType.SetSelectedPage(isNew ? "B" : "A");
        }

        private void SetType()
        {
            _loseFrame.ctlType.SetSelectedPage(LoseType.normal.ToString());

            // The trial offer needs three things: a boss stage, a fight count of at most 1, and a
            // trial gun priced above the current gun. With NowStageFightCount at 2, for example,
            // the page stays normal.
            if (_fightData.StageInfo.IsBoss && _stageData.NowStageFightCount <= 1)
            {
                int gunId = GameUtil.GetConstantInt(ConstantId.FreeTrialGunId);
                bool isBetter = GameUtil.IsBetterGun(PlayerGunTableData.Dic[gunId]); //更好的枪械 -> 广告新枪体验
                if (isBetter)
                {
                    _loseFrame.ctlType.SetSelectedPage(LoseType.freeTrial.ToString());
                }
            }
        }

        private void OnClickSkip()
        {
            EventSys.Instance.SendEvent(LogicEvent.SDKShowRewardAdView, RewardVideoType.SkipLevel, null);
        }

        private void OnClickRestart()
        {
            // Compares page names, so the result follows the page SetType chose.
            if(_loseFrame.ctlType.selectedPage == LoseType.freeTrial.ToString())
            {
                EventSys.Instance.SendEvent(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickAGunTrialQuit, null);
            }
            else
            {
                EventSys.Instance.SendEvent(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickRestart, null);
            }
        }
        private void OnClickMainMenu()
        {
            EventSys.Instance.SendEvent(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickLoseMainMenu, null);
        }
        private void OnClickTrial()
        {
            EventSys.Instance.SendEvent(LogicEvent.SDKShowRewardAdView, RewardVideoType.FaildUseGun, null);
        }
        private void OnClickRevive()
        {
            // Sends ClickFightLoseTrial with no arguments.
            EventSys.Instance.SendEvent(InputEvent.ClickFightLoseTrial, null, null);
        }
    }
}
