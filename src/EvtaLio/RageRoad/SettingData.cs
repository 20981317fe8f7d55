/*
 * Saved player settings for music, sound, vibration and auto-aim, all on by default, stored under
 * the SettingData_1 label.
 */
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class SettingData : IRecordData
    {
        public static string RecordLabel = "SettingData_1";

        public string Label
        {
            get { return RecordLabel; }
        }

        public bool IsMusic = true;
        public bool IsSound = true;
        public bool IsVibrate = true;
        public bool IsAutoAim = true;
    }
}
