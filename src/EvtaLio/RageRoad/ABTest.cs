using UnityEngine;

namespace EvtaLio.RageRoad
{
    public enum ABTestType
    {
        A,  // 不开启106关 
        B,  // 开启106关
    }

    public class ABTestMgr
    {
        private static ABTestMgr _instance;

        private const string _label = "ABTest";
        private ABTestType _nowType;
        
        public static ABTestMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ABTestMgr();
                }
                return _instance;
            }
        }

        private ABTestMgr()
        {
            var typeInt = PlayerPrefs.GetInt(_label);
            _nowType = (ABTestType) typeInt;
        }

        public void SetTestType(ABTestType tType)
        {
            if (_nowType != tType)
            {
                _nowType = tType;
                PlayerPrefs.SetInt(_label, (int)tType);
            }
        }
        public string GetABTypeStr()
        {
            return AbTest.GetTypeStr();
        }

        public bool IsOpenNewChapterMode()
        {
            return AbTest.IsOpenNewChapterMode_106();
        }

        public bool IsOpenNewGameOverFlowPath()
        {
            return AbTest.IsOpenNewChapterMode_106();
        }
    }
}
