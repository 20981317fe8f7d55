// Stand-in for DOTween: transform scale tweens that a hidden behaviour moves over their duration on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly Transform _target;
        readonly Vector3 _from, _to;
        readonly float _duration;
        float _elapsed;
        Action _onComplete;
        bool _done;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            _target = target;
            // The start scale is read here, when the tween is made, while DOTween reads it at the
            // tween's startup on its first update, so a scale set between the two is the starting
            // point in DOTween but not in this stub.
            _from = target.localScale;
            _to = to;
            _duration = duration;
            TweenRunner.Add(this);
        }

        public Tweener OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitCompletion { _tween = this };
        }

        internal bool Step(float deltaTime)
        {
            if (!_target)
            {
                return _done = true;
            }
            _elapsed += deltaTime;
            float t = _duration > 0 ? Mathf.Clamp01(_elapsed / _duration) : 1;
            _target.localScale = _from + (_to - _from) * (t * (2 - t));
            if (t < 1)
            {
                return false;
            }
            _done = true;
            _onComplete?.Invoke();
            return true;
        }

        class WaitCompletion : CustomYieldInstruction
        {
            internal Tweener _tween;
            public override bool keepWaiting => !_tween._done;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, Vector3.one * endValue, duration);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner _instance;
        readonly List<Tweener> _tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (!_instance)
            {
                _instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            _instance._tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tweener tween in _tweens.ToArray())
            {
                if (tween.Step(Time.deltaTime))
                {
                    _tweens.Remove(tween);
                }
            }
        }
    }
}
