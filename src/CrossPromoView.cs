/*
 * A single persistent CrossPromoView forwards readiness, show and hide requests to
 * _crossPromoImpl, with feedList choosing between the feed-list and cross methods. While
 * _crossPromoImpl is null, IsReady returns false and Show and Hide do nothing.
 */
using UnityEngine;


public class CrossPromoView : MonoBehaviour
{
    abstract class CrossPromoInterface
    {
        public abstract bool IsReady();
        public abstract void Show(float x, float y, float width, float height, float rotation);
        public abstract void Hide();
        public abstract void ShowFeedList(float x, float y, float width, float height, string titleFontColor);
        public abstract void HideFeedList();
    }

    public static CrossPromoView _instance;
    private CrossPromoInterface _crossPromoImpl;

    public static void Init()
    {
        // Unity's bool check treats a destroyed instance as absent, so a new one is created, and
        // DontDestroyOnLoad keeps it across scene loads. AdsManager's native and cross calls do
        // nothing until this runs.
        if(!_instance) {
            _instance = new GameObject("CrossPromoObj").AddComponent<CrossPromoView> ();
            DontDestroyOnLoad(_instance.gameObject);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public bool IsReady()
    {
        if(_crossPromoImpl == null) {
            return false;
        }
        return _crossPromoImpl.IsReady();
    }

    /// <summary>
    /// rotation is used only on the cross path, and titleFontColor only on the feed-list path.
    /// </summary>
    public void Show(float x, float y, float width, float height, float rotation, bool feedList=false, string titleFontColor="")
    {
        if(_crossPromoImpl == null) {
            return;
        }
        if (feedList) {
            _crossPromoImpl.ShowFeedList(x, y, width, height, titleFontColor);
        }else
        {
            _crossPromoImpl.Show(x, y, width, height, rotation);
        }
    }

    public void Hide(bool feedList=false)
    {
        if(_crossPromoImpl == null) {
            return;
        }

        if (feedList) 
        {
            _crossPromoImpl.HideFeedList();
        }else
        {
            _crossPromoImpl.Hide();
        }
    }
}
