/*
 * Fills and animates the post-victory frame from the FightData delivered with the show event, and
 * turns its buttons into input events. Next, last, back and multi clicks are ignored while the
 * box-opening animation plays, and that animation's completion reports the box as clicked. The
 * multi-reward button does not hide the view but switches animations; a later event hides the
 * button and shows the multiplied gold.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Fight;

namespace EvtaLio.RageRoad
{
    public class FightWinView : BaseView
    {
        FightWinFrame _winFrame;
        FightData _data;

        public FightWinView()
        {
            PackagePath = "UI";
            packageName = "Fight";
            frameName = "FightWinFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowFightWin, ShowFightWin);
            EventSys.Instance.AddHandler(ViewEvent.HideFightWin, HideFightWin);
            EventSys.Instance.AddHandler(ViewEvent.FightWinHideBtnMulti, OnHideBtnMulti);
        }

        void ShowFightWin(object p1, object p2)
        {
            _data = p1 as FightData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.FightWin);
        }

        void HideFightWin(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.FightWin);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _winFrame = obj as FightWinFrame;
            // OnCreated reads _data throughout, so it must be set by ShowFightWin first.
            _winFrame.textLv.text = _data.StageInfo.Name;
            _winFrame.comResult.numKilled.text = "+" + _data.KilledCount;
            _winFrame.comResult.numGold.text = "+" + _data.StageInfo.Reward;
            _winFrame.btnNext.onClick.Add(OnClickNext);
            _winFrame.btnLast.onClick.Add(OnClickLast);
            _winFrame.btnMulti.onClick.Add(OnClickMulti);
            _winFrame.btnMulti.visible = true;
            _winFrame.btnBack.onClick.Add(OnClickBackMainMenu);
            _winFrame.comBox.value = _data.BoxRewardData.ProgressTo;
            bool isBoxZero = _data.BoxRewardData.ProgressTo == 0;
            _winFrame.comBox.visible = !isBoxZero;
            _winFrame.ctlState.SetSelectedPage("normal");

            // The "last" page replaces "normal" only when this stage's id equals the LastStageId
            // constant.
            if (_data.StageInfo.Id == GameUtil.GetConstantInt(ConstantId.LastStageId))
            {
                _winFrame.ctlState.SetSelectedPage("last");
            }

            _winFrame.AnimNextStart.Play();
            // Once progress reaches the full value, the open animation plays, and when it ends
            // OnClickBox sends the box event without any tap.
            if (_data.BoxRewardData.ProgressTo >= GameUtil.GetConstantVal(ConstantId.StageBoxRewardFullVal))
            {
                _winFrame.AnimBoxOpen.Play(OnClickBox);
            }
            else
            {
                _winFrame.AnimBoxNormal.Play();
            }

            // The A/B page is chosen from ABTestMgr each time the frame is created.
            bool isAB = ABTestMgr.Instance.IsOpenNewGameOverFlowPath();
            _winFrame.ctlABType.SetSelectedPage(isAB ? "B" : "A");
        }

        void OnClickNext()
        {
            // Clicks are ignored during the box-opening animation, so the view cannot be left
            // before the box event fires.
            if (_winFrame.AnimBoxOpen.playing)
            {
                return;
            }
            HideFightWin(null,null);
            EventSys.Instance.SendEvent(InputEvent.OnClickFightWinNext, null, null);
        }

        void OnClickBackMainMenu()
        {
            if (_winFrame.AnimBoxOpen.playing)
            {
                return;
            }
            HideFightWin(null, null);
            EventSys.Instance.SendEvent(InputEvent.OnClickFightWinBackMainMenu, null, null);
        }

        void OnClickLast()
        {
            if (_winFrame.AnimBoxOpen.playing)
            {
                return;
            }
            HideFightWin(null, null);
            EventSys.Instance.SendEvent(InputEvent.OnClickFightWinLast, null, null);
        }

        void OnClickBox()
        {
            EventSys.Instance.SendEvent(InputEvent.OnClickFightWinBox, null, null);
        }

        void OnClickMulti()
        {
            if (_winFrame.AnimBoxOpen.playing)
            {
                return;
            }
            // The view stays open; the gold label is updated later by OnHideBtnMulti.
            EventSys.Instance.SendEvent(InputEvent.OnClickFightWinMulti, null, null);
            _winFrame.AnimNextStart.Stop();
            _winFrame.AnimNextEnd.Play();
        }

        void OnHideBtnMulti(object p1, object p2)
        {
            _winFrame.btnMulti.visible = false;
            // Shows four times the base reward, e.g. 50 becomes "+200".
            _winFrame.comResult.numGold.text = "+" + (_data.StageInfo.Reward * 4);
        }
    }
}
