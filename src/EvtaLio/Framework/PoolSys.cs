/*
 * Pools GameObjects loaded from Resources, keyed by resource path, and caches materials the same
 * way. CreateResource hands out an idle pooled object or instantiates a new one and marks it in
 * use. Recycling returns an object by hiding it and marking it idle, and Prepare instantiates idle
 * objects ahead of time. RecyclingAll hides every object at once, while Clear only drops the
 * dictionaries. Init must run first because it creates both dictionaries.
 */
using EvtaLio.Framework;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class PoolSys : BaseSystem
    {
        public static PoolSys Instance;

        private bool _isInited;

        public override void Init()
        {
            if (_isInited) return;
            _isInited = true;
            Instance = this;

            _objs = new Dictionary<string, List<PoolData>>();
            _mats = new Dictionary<string, Material>();
        }

        /// <summary>
        /// 缓存池对象
        /// </summary>
        Dictionary<string, List<PoolData>> _objs;

        /// <summary>
        /// 缓存池材料
        /// </summary>
        Dictionary<string, Material> _mats;

        /// <summary>
        /// 创建pool物体
        /// </summary>
        /// <param name="resourcePath">资源路径</param>
        /// <returns></returns>
        public GameObject CreateResource(string resourcePath)
        {
            if (!_objs.ContainsKey(resourcePath))
            {
                _objs[resourcePath] = new List<PoolData>();
            }

            // This is a linear scan per path. Entries whose object was destroyed elsewhere compare
            // equal to null under Unity's overloaded ==, so they are skipped but stay in the list.
            foreach (var data in _objs[resourcePath])
            {
                if (!data.isInUsing && data.obj != null)
                {
                    data.isInUsing = true;
                    data.obj.SetActive(true);
                    return data.obj;
                }
            }

            // Reached only when every entry is busy or destroyed, so the pool grows by one; e.g.
            // two entries both in use lead to a third.
            var objPrefab = Resources.Load(resourcePath);
            PoolData newData = new PoolData();
            newData.isInUsing = true;
            newData.obj = GameObject.Instantiate(objPrefab) as GameObject;
            _objs[resourcePath].Add(newData);
            return newData.obj;
        }

        /// <summary>
        /// 创建材质 - 暂时没有回收机制
        /// </summary>
        /// <param name="resourcePath">资源路径</param>
        /// <returns></returns>
        public Material CreateMat(string resourcePath)
        {
            // The first load for a path is stored, and every later call returns that same shared
            // Material, so changes to it affect all users.
            if (!_mats.ContainsKey(resourcePath))
            {
                Material matPrefab = (Resources.Load(resourcePath)) as Material;
                _mats.Add(resourcePath, matPrefab);
            }
            return _mats[resourcePath];
        }

        /// <summary>
        /// 回收
        /// </summary>
        /// <param name="resPath"></param>
        /// <param name="obj"></param>
        public void Recycling(string resPath, GameObject obj)
        {
            // An object from a path this pool has never seen is destroyed instead of kept.
            if (!_objs.ContainsKey(resPath))
            {
                GameObject.Destroy(obj);
                Debug.LogWarning($"Destroy When Recycling :{resPath}");
                return;
            }

            foreach (var data in _objs[resPath])
            {
                // Matching is by reference, so only objects this pool created are kept for reuse.
                if (data.obj == obj)
                {
                    data.isInUsing = false;
                    data.obj.SetActive(false);
                    return;
                }
            }
            Debug.LogWarning($"Destroy When Recycling");
            GameObject.Destroy(obj);//找不到缓存在暴力销毁
        }

        /// <summary>
        /// 准备指定数目对象
        /// </summary>
        /// <param name="count">准备个数</param>
        public void Prepare(string resPath, int count)
        {
            if (!_objs.ContainsKey(resPath))
            {
                _objs[resPath] = new List<PoolData>();
            }

            // Loads the prefab once and instantiates count copies; a zero or negative count adds
            // nothing. The name suffix restarts at 0 on each call, so repeated calls can give
            // duplicate names.
            var objPrefab = Resources.Load(resPath);
            for (int i = 0; i < count; i++)
            {
                PoolData newData = new PoolData();
                newData.isInUsing = false;
                newData.obj = GameObject.Instantiate(objPrefab) as GameObject;
                newData.obj.name = newData.obj.name + "_" + i.ToString(); //override name
                newData.obj.SetActive(false);
                _objs[resPath].Add(newData);
            }
        }

        /// <summary>
        /// 清理所有对象
        /// </summary>
        public void RecyclingAll()
        {
            //全部归0
            foreach (KeyValuePair<string, List<PoolData>> item in _objs)
            {
                foreach (var data in item.Value)
                {
                    // Set to idle even when the object is gone; CreateResource's null check then
                    // skips that entry.
                    data.isInUsing = false;
                    if (data.obj == null)
                    {
                        Debug.LogWarning($"Recycling Error {item.Key}");
                        continue;
                    }
                    data.obj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 清理池
        /// </summary>
        public void Clear()
        {
            //释放
            _objs = new Dictionary<string, List<PoolData>>();
            // Objects already created are not destroyed, only no longer tracked, so a later
            // Recycling of one destroys it because its path is unknown.
            _mats = new Dictionary<string, Material>();
        }
    }
}
