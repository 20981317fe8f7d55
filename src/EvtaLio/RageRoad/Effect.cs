/*
 * Returns a pooled effect to the pool under ResPath once RecycleTime seconds of TimerSys time have
 * passed since Init.
 */
using UnityEngine;
using EvtaLio.Framework;
using EvtaLio.Data;

namespace EvtaLio.RageRoad {
	public class Effect : MonoBehaviour {
                public string ResPath;
                public float RecycleTime;
                private float _startTime;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
                        if(TimerSys.Instance.time - _startTime > RecycleTime) {
                                PoolSys.Instance.Recycling(ResPath, gameObject);
                        }
                }

                /// <summary>
                /// Must run each time the effect is taken from the pool, since this is the only
                /// place the start time is set.
                /// </summary>
                public void Init(string resPath) {
                        this.ResPath = resPath;
                        this._startTime = TimerSys.Instance.time;
                }
        }
}
