// Stand-in for FairyGUI's Stage, its engine behaviour and GRoot: a hidden GameObject ticks the transitions each frame.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public class Stage
    {
        internal static Stage _inst;
        internal readonly List<Transition> _transitions = new List<Transition>();
        internal GRoot _root;
        private bool _soundEnabled = true;

        public static Stage inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Stage();
                    new GameObject("Stage").AddComponent<StageEngine>();
                }
                return _inst;
            }
        }

        public void PlayOneShotSound(AudioClip clip, float volumeScale)
        {
            if (_soundEnabled && clip != null)
            {
                // In this stub the clip is only logged, while FairyGUI's Stage plays it through an
                // AudioSource.
                Debug.Log("FairyGUI: sound " + clip.name);
            }
        }

        internal void EnableSound(bool value)
        {
            _soundEnabled = value;
        }

        internal void Update(float dt)
        {
            foreach (Transition t in _transitions.ToArray())
            {
                if (!t.Update(dt))
                {
                    _transitions.Remove(t);
                }
            }
        }
    }

    internal class StageEngine : MonoBehaviour
    {
        private void Update()
        {
            Stage.inst.Update(Time.unscaledDeltaTime);
        }

        private void OnDestroy()
        {
            Stage._inst = null;
        }
    }

    public class GRoot : GComponent
    {
        public static GRoot inst
        {
            get { return Stage.inst._root ??= new GRoot { name = "GRoot", width = Screen.width, height = Screen.height }; }
        }

        public void EnableSound()
        {
            Stage.inst.EnableSound(true);
        }

        public void DisableSound()
        {
            Stage.inst.EnableSound(false);
        }

        public string Print()
        {
            StringBuilder sb = new StringBuilder();
            _children.ForEach(c => c.Print(sb, 0));
            return sb.ToString();
        }
    }
}
