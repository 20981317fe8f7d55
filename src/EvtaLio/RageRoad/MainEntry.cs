/*
 * Game entry point built on BaseEntry. GameAwake binds the FairyGUI packages and loads the Common
 * and Loading UI packages. GameStart then loads configs and tables, registers the game states and
 * views, and initialises records, quests, the SDK and background audio. It finishes by sending a
 * ChangeState event for FightState at the saved chapter and stage. The order matters:
 * EnterFightState reads StageData and the chapter and stage tables, so records and tables must be
 * ready first.
 */
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.Fight;
using EvtaLio.RageRoad.UI.Loading;
using EvtaLio.RageRoad.UI.MainMenu;
using FairyGUI;

namespace EvtaLio.RageRoad
{
    public class MainEntry : BaseEntry
    {
        protected override void GameAwake()
        {
            base.GameAwake();
            // Binders are registered before any package is added, so components created from those
            // packages map to the generated classes.
            CommonBinder.BindAll();
            MainMenuBinder.BindAll();
            LoadingBinder.BindAll();
            FightBinder.BindAll();
            UIConfig.defaultFont = "BalooDa";
            UIPackage.AddPackage("UI/Common");
            UIPackage.AddPackage("UI/Loading");
        }

        protected override void GameStart()
        {
            SetDebug();
            ConfigSys.Instance.InitJsonConfig<GameStateConfig>("gameconfig", "gamestateconfig.json");
            // The StageData, GunData and AvatarData constructors index table rows, so the tables
            // are loaded ahead of RecordMgr.Init.
            LoadConfigs();
            InitGameState();
            RegistView();
            RecordMgr.Instance.Init();
            QuestMgr.Instance.Init();
            SdkMgr.Instance.Init();
            InitAudio();
            EnterFightState();
        }


        void EnterFightState()
        {
            FightStateParamter p = new FightStateParamter();
            // These Dic lookups throw KeyNotFoundException if the saved chapter or stage id is
            // absent from the tables.
            p.ChapterInfo = ChapterTableData.Dic[RecordMgr.Instance.StageData.NowChapterId];
            p.StageInfo = StageTableData.Dic[RecordMgr.Instance.StageData.NowStageId];
            // The fight parameters travel with the ChangeState event, which names FightState, a
            // state InitGameState registered earlier.
            EventSys.Instance.SendEvent(LogicEvent.ChangeState,typeof(FightState),p);
        }

        void SetDebug()
        {
            // Logging stays off, but the mask and the labels for Timer and Event are still set for
            // when it is enabled.
            CatDebug.Enable = false;
            CatDebug.Enabletype = DbgMask.Timer | DbgMask.Event;
            CatDebug.RegistLogTypeLabel(DbgMask.Event, "Event");
            CatDebug.RegistLogTypeLabel(DbgMask.Timer, "Timer");
        }

        void RegistView()
        {
            // Each ViewType is paired with a single instance created at startup.
            ViewSys.Instance.RegistView(ViewType.MainMenu, new MainMenuView());
            ViewSys.Instance.RegistView(ViewType.Setting, new SettingView());
            ViewSys.Instance.RegistView(ViewType.Loading, new LoadingView());
            ViewSys.Instance.RegistView(ViewType.Fight, new FightView());
            ViewSys.Instance.RegistView(ViewType.FightWin, new FightWinView());
            ViewSys.Instance.RegistView(ViewType.FightLose, new FightLoseView());
            ViewSys.Instance.RegistView(ViewType.FightPause, new FightPauseView());
            ViewSys.Instance.RegistView(ViewType.Gm, new GmView());
            ViewSys.Instance.RegistView(ViewType.Top, new TopView());
            ViewSys.Instance.RegistView(ViewType.Guns, new GunsView());
            ViewSys.Instance.RegistView(ViewType.Avatars, new AvatarView());
            ViewSys.Instance.RegistView(ViewType.GunShop, new GunShopView());
            ViewSys.Instance.RegistView(ViewType.BoxReward, new StageBoxRewardView());
            ViewSys.Instance.RegistView(ViewType.AvatarBox, new AvatarBoxView());
            ViewSys.Instance.RegistView(ViewType.Home, new HomeView());
            ViewSys.Instance.RegistView(ViewType.Ad, new AdView());
            ViewSys.Instance.RegistView(ViewType.Tip, new TipView());
            ViewSys.Instance.RegistView(ViewType.Quit, new QuitView());
        }

        void InitGameState()
        {
            GameStateSys.Instance.InitState<LoadState>();
            GameStateSys.Instance.InitState<MainMenuState>();
            GameStateSys.Instance.InitState<FightState>();
        }

        void LoadConfigs()
        {
            // Every table that is later read through Arr or Dic must be loaded here first,
            // including the avatar and player gun tables used by record defaults.
            ConfigDataMgr.Instance.Load<StageTableData>();
            ConfigDataMgr.Instance.Load<ConstantTableData>();
            ConfigDataMgr.Instance.Load<BgAudioTableData>();
            ConfigDataMgr.Instance.Load<GunTableData>();
            ConfigDataMgr.Instance.Load<BulletTableData>();
            ConfigDataMgr.Instance.Load<EnemyActorTableData>();
            ConfigDataMgr.Instance.Load<EnemyCarTableData>();
            ConfigDataMgr.Instance.Load<ChapterTableData>();
            ConfigDataMgr.Instance.Load<PlayerGunTableData>();
            ConfigDataMgr.Instance.Load<StageEnemyTableData>();
            ConfigDataMgr.Instance.Load<AvatarHeadTableData>();
            ConfigDataMgr.Instance.Load<AvatarTrousersTableData>();
            ConfigDataMgr.Instance.Load<AvatarClothTableData>();
            ConfigDataMgr.Instance.Load<TextTableData>();
            ConfigDataMgr.Instance.Load<TeachTableData>();
        }

        void InitAudio()
        {
            // The path from every BgAudio row joins the pool of background tracks that are chosen
            // at random.
            foreach (var item in BgAudioTableData.Arr)
            {
                AudioSys.Instance.AddRandomBgRes(item.Path);
            }
        }
    }
}
