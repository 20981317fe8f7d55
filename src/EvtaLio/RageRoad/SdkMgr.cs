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
                    _instance = new AndroidSdkMgr();
                }

                return _instance;
            }
        }
    }
}
