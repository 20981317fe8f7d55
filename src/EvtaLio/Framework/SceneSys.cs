/*
 * Loads scenes on LogicEvent.SceneLoadStart (param0: scene name): once the load is done, sends
 * SceneLoadEnd and, as there is no preload step, AllLoadEnd. A scene that can't be
 * loaded gives no operation, and nothing more is sent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EvtaLio.Framework
{
    public class SceneSys : BaseSystem
    {
        public override void Init()
        {
            EventSys.Instance.AddHandler(LogicEvent.SceneLoadStart, OnSceneLoadStart);
        }

        private void OnSceneLoadStart(object p1, object p2)
        {
            StartCoroutine(LoadScene(p1 as string));
        }

        private IEnumerator LoadScene(string sceneName)
        {
            // Starts on the next frame, after the sender has finished.
            yield return null;
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            if (op == null)
            {
                yield break;
            }
            yield return op;

            EventSys.Instance.SendEvent(LogicEvent.SceneLoadEnd, sceneName);
            EventSys.Instance.SendEvent(LogicEvent.AllLoadEnd, sceneName);
        }
    }
}
