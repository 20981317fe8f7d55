/*
 * Base of the scene's entry object: Awake and Start run GameAwake and GameStart. GameAwake makes
 * every system on this object, Inits them and keeps the object across scene loads; each frame
 * drives the systems and sends the measured frame rate.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class BaseEntry : MonoBehaviour
    {
        private List<BaseSystem> _systems = new List<BaseSystem>();
        private FpsData _fpsData = new FpsData();

        void Awake()
        {
            GameAwake();
        }

        void Start()
        {
            GameStart();
        }

        protected virtual void GameAwake()
        {
            gameObject.AddComponent<DontDestroy>();
            UIObjectFactory.SetLoaderExtension(typeof(CatLoader));
            AddSystem<EventSys>();
            AddSystem<ViewSys>();
            AddSystem<PoolSys>();
            AddSystem<TimerSys>();
            AddSystem<AudioSys>();
            AddSystem<RecordSys>();
            AddSystem<GameStateSys>();
            AddSystem<ConfigSys>();
            AddSystem<AssetBundleSys>();
            AddSystem<SceneSys>();
        }

        protected virtual void GameStart()
        {
        }

        private void AddSystem<T>() where T : BaseSystem
        {
            T sys = gameObject.AddComponent<T>();
            sys.Init();
            _systems.Add(sys);
        }

        void Update()
        {
            foreach (var sys in _systems)
            {
                sys.SysUpdate();
            }

            // Same count as FpsUI: frames over the time passed, sent every updateInterval.
            _fpsData.frames++;
            _fpsData.timeDelta += Time.deltaTime;
            if (_fpsData.timeDelta > _fpsData.updateInterval)
            {
                _fpsData.fps = _fpsData.frames / _fpsData.timeDelta;
                _fpsData.frames = 0;
                _fpsData.timeDelta = 0;
                EventSys.Instance.SendEvent(LogicEvent.RefreshFPSData, _fpsData.fps);
            }
        }

        void LateUpdate()
        {
            foreach (var sys in _systems)
            {
                sys.SysLateUpdate();
            }
        }
    }
}
