/*
 * Lazily creates a single SDK manager: the editor variant inside the Unity editor and the Android
 * one everywhere else. Creating it registers nothing, so Init must still be called.
 */
namespace EvtaLio.RageRoad
{
    public class SdkMgr
    {
        private static AbsSdkMgr _instance;

        public static AbsSdkMgr Instance
        {
            get
            {
                if (_instance==null)
                {
                    //Android
                    _instance = UnityEngine.Application.isEditor ? (AbsSdkMgr)new EditorSdkMgr() : new AndroidSdkMgr();
                }

                return _instance;
            }
        }
    }
}
