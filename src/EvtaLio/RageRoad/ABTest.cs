/*
 * Keeps the player's A/B test group in PlayerPrefs under the ABTest key, where a missing key reads
 * as 0, which is group A. AbTest reads the stored int on every call and can flip it. ABTestMgr is
 * a lazily created singleton whose query methods forward to AbTest and whose SetTestType writes
 * the key.
 */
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
        /// <summary>
        /// Loaded once in the constructor and used only to skip writing a group that has not
        /// changed; AbTest.ChangeGroup does not update it.
        /// </summary>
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

    public static class AbTest
    {
        private const string _label = "ABTest";

        public static string confVersion => GetTypeStr();

        private static ABTestType Group => (ABTestType)PlayerPrefs.GetInt(_label);

        public static string GetTypeStr()
        {
            return Group.ToString();
        }

        public static bool IsOpenNewChapterMode_106()
        {
            return Group == ABTestType.B;
        }

        public static string ChangeGroup()
        {
            // Subtracting from 1 swaps the two members: 0 (A) becomes 1 (B) and 1 (B) becomes 0
            // (A). The name of the new group is returned.
            PlayerPrefs.SetInt(_label, 1 - (int)Group);
            return GetTypeStr();
        }
    }
}
