/*
 * Wraps Unity's PlayerPrefs to store and read string, int and float values by key. Each save is
 * written to disk at once through PlayerPrefs.Save. Deletes call no Save, so they persist only
 * when PlayerPrefs is next saved.
 */
using UnityEngine;
namespace EvtaLio.Framework
{
    public class RecordSys : BaseSystem
    {
        public static RecordSys Instance;

        public override void Init()
        {
            // Unlike the other systems there is no init guard, so a repeat call only reassigns
            // Instance.
            base.Init();
            Instance = this;
        }

        ///<summary>
        ///保存指定key的string值
        ///</summary>
        public void SaveString(string label, string msg)
        {
            PlayerPrefs.SetString(label, msg);
            PlayerPrefs.Save();
        }

        ///<summary>
        ///保存指定key的int值
        ///</summary>
        public void SaveInt(string label, int val)
        {
            PlayerPrefs.SetInt(label, val);
            PlayerPrefs.Save();
        }

        ///<summary>
        ///保存指定key的float值
        ///</summary>
        public void SaveFloat(string label, float val)
        {
            PlayerPrefs.SetFloat(label, val);
            PlayerPrefs.Save();
        }

        ///<summary>
        ///获取指定key的string值-新创建的存储文件会返回空字符
        ///</summary>
        public string GetString(string label)
        {
            // A missing key returns the PlayerPrefs default: an empty string here, and 0 for the
            // int and float getters. That default cannot be told apart from a stored empty string
            // or zero.
            return PlayerPrefs.GetString(label);
        }

        ///<summary>
        ///获取指定key的int值-新创建的存储文件会返回0
        ///</summary>
        public int GetInt(string label)
        {
            return PlayerPrefs.GetInt(label);
        }

        ///<summary>
        ///获取指定key的float值-新创建的存储文件会返回0
        ///</summary>
        public float GetFloat(string label)
        {
            return PlayerPrefs.GetFloat(label);
        }

        //删除
        public void DeleteRecord(string label)
        {
            PlayerPrefs.DeleteKey(label);
        }

        //删除
        public void DeleteAll()
        {
            // Removes every key the game has stored in PlayerPrefs, not only those set through
            // this class.
            PlayerPrefs.DeleteAll();
        }
    }
}
