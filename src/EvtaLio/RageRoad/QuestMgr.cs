/*
 * Singleton created on first use of Instance and initialised through Init at startup. Loading
 * checks RecordSys for a string under the Quests key and ends in SaveQuests on every path.
 * ClearData calls SaveQuests with false.
 */
using System;
using EvtaLio.Framework;
using LitJson;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class QuestMgr
    {
        private static QuestMgr _instance;

        private const string _questLabel = "Quests";

        public static QuestMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QuestMgr();
                }
                return _instance;
            }
        }

        private QuestMgr()
        {
        }

        public void Init()
        {
            LoadQuests();
        }

        public void SaveQuests(bool isSave = true)
        {
            return;

        }

        private void LoadQuests()
        {
            var saved = RecordSys.Instance.GetString(_questLabel);
            if (!string.IsNullOrEmpty(saved))
            {
                try
                {
                    SaveQuests(true);
                    return;
                }
                catch (Exception)
                {
                    // This is logged only if SaveQuests throws; control then falls through to the
                    // final SaveQuests call.
                    Debug.LogError("Reset Quests");
                }
            }
            SaveQuests(true);
        }

        public void ClearData()
        {
            SaveQuests(false);
        }
     

    }
}
