/*
 * One PoolSys entry: a pooled object and whether it is currently handed out.
 */
using UnityEngine;

namespace EvtaLio.Framework
{
    public class PoolData
    {
        public GameObject obj;
        public bool isInUsing; //当前是否被使用
    }
}
